/*
 * While a Ball stays in contact, its velocity is pushed each contact step along an axis taken from
 * this object's mesh vertices.
 */
using System;
using UnityEngine;

[Serializable]
public class Beschleunigungsstein : MonoBehaviour
{
	public void OnCollisionStay (Collision coll)
	{
		if (coll.collider.GetComponent(typeof(Ball)) != null)
		{
			var v = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.vertices;
			var localDirection = v[(v.Length) - 1] - v[0];
			localDirection = transform.TransformDirection(localDirection);
			// Subtracting sends the push from the last vertex toward the first; if deltaTime is
			// 0.02, each call changes speed by 1.
			coll.rigidbody.velocity -= localDirection.normalized * Time.deltaTime * 50;
			Debug.DrawRay(coll.transform.position, localDirection);
		}
	}

	public void Main ()
	{
	}
}
