/*
 * Keeps a touching ball's Ball component disabled during contact and turns it back on shortly
 * after contact ends. Each contact callback resets a countdown and stores the component; Update
 * counts down and, at zero, enables the stored component and forgets it.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;

[Serializable]
public class BallReleaseWhileTouching : MonoBehaviour
{
	/// <summary>
	/// Seconds left before re-enabling: 0.5 after a collision, 0.2 inside a trigger.
	/// </summary>
	private float release;
	private object obj;
	public BallReleaseWhileTouching()
	{
		release = 0.5f;
		obj = null;
	}

	public void OnCollisionEnter(Collision coll)
	{
		if (!RuntimeServices.EqualityOperator(coll.rigidbody.GetComponent(typeof(Ball)), null))
		{
			release = 0.5f;
			obj = coll.rigidbody.GetComponent(typeof(Ball));
			RuntimeServices.SetProperty(obj, "enabled", false);
		}
		return;
	}

	public void OnCollisionStay(Collision coll)
	{
		if (!RuntimeServices.EqualityOperator(coll.rigidbody.GetComponent(typeof(Ball)), null))
		{
			release = 0.5f;
			obj = coll.rigidbody.GetComponent(typeof(Ball));
			RuntimeServices.SetProperty(obj, "enabled", false);
		}
		return;
	}

	public void OnTriggerStay(Collider coll)
	{
		if (!RuntimeServices.EqualityOperator(coll.GetComponent(typeof(Ball)), null))
		{
			release = 0.2f;
			obj = coll.GetComponent(typeof(Ball));
			RuntimeServices.SetProperty(obj, "enabled", false);
		}
		return;
	}

	public void Update()
	{
		release -= Time.deltaTime;
		// After the last trigger contact leaves 0.2, about four frames of 0.05 s bring it to zero
		// and the ball is enabled that frame.
		if ((!RuntimeServices.EqualityOperator(obj, null)) && (!(release > 0)))
		{
			RuntimeServices.SetProperty(obj, "enabled", true);
			// With obj cleared, the component is enabled once while release keeps falling.
			obj = null;
		}
		return;
	}

	public void Main()
	{
	}

}
