/*
 * On ball impact, adds velo along the contact normal in the x-y plane, then plays any effects
 * present: 80 particles, its own animation, sound, and a rewound animation on animObject moved
 * here.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;
using System.Runtime;

[Serializable]
public class Bouncer : MonoBehaviour
{
	public int velo;
	public GameObject animObject;
	public Bouncer()
	{
		velo = 25;
	}

	public void OnCollisionEnter(Collision coll)
	{
		if (!RuntimeServices.EqualityOperator(RuntimeServices.Invoke(coll.collider, "GetComponent", new object[] {typeof(Ball)}), null))
		{
			// The first contact normal is negated and its z removed, then normalized so the added
			// speed is exactly velo, e.g. 25; a normal along z alone leaves no kick.
			Vector3 normal = -(coll.contacts[0].normal);
			normal.z = 0;
			coll.rigidbody.velocity = coll.rigidbody.velocity + (velo * normal.normalized);
			if (this.particleEmitter != null)
			{
				this.particleEmitter.Emit(80);
			}
			if (this.animation != null)
			{
				this.animation.Play();
			}
			if (this.audio)
			{
				this.audio.Play();
			}
			if (animObject)
			{
				animObject.transform.position = this.transform.position;
				if (animObject.animation)
				{
					animObject.animation.Rewind();
					animObject.animation.Play();
				}
			}
		}
		return;
	}

	public void Main()
	{
	}

}
