/*
 * Pushes balls inside the trigger along dir with a force inversely proportional to how far along
 * dir they are from this object.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class Ventilator : UnityEngine.MonoBehaviour
{
	public Vector3 dir;
	public virtual void OnTriggerStay(Collider other)
	{
		if (RuntimeServices.ToBool(other.GetComponent(typeof(Ball))) && other.rigidbody)
		{
			float dist = Vector3.Dot(other.transform.position-this.transform.position, dir.normalized);
			other.rigidbody.AddForce(dir*1/Mathf.Abs(dist));
		}
	}
}
