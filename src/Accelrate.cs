/*
 * Pushes rigidbodies touching or inside this collider with a constant acceleration on every
 * physics step of contact, limited to objects carrying a Ball component while onlyBall is set.
 */
using UnityEngine;
using System;
using System.Runtime;
using Boo.Lang.Runtime;

[Serializable]
public class Accelrate : MonoBehaviour
{
	public Vector3 accel;
	public bool onlyBall;
	public Accelrate()
	{
		onlyBall = true;
	}

	public void OnCollisionStay(Collision coll)
	{
		if ((coll.rigidbody != null) && (!(onlyBall && RuntimeServices.EqualityOperator(coll.transform.GetComponent(typeof(Ball)), null))))
		{
			// Scaling by mass gives the same acceleration whatever the body weighs: accel (0,10,0)
			// on a 2 kg body adds force (0,20,0).
			coll.rigidbody.AddForce(accel * coll.rigidbody.mass);
		}
		return;
	}

	public void OnTriggerStay(Collider other)
	{
		if ((other.rigidbody != null) && (!(onlyBall && RuntimeServices.EqualityOperator(other.GetComponent(typeof(Ball)), null))))
		{
			other.rigidbody.AddForce(accel * other.rigidbody.mass);
		}
		return;
	}

	public void Main()
	{
	}

}
