/*
 * When a ball enters or hits this switch, plays the switch's own animation and sound, then toggles
 * animationObject: a running animation stops unless the type is SwitchOn, and an idle one starts
 * unless the type is SwitchOff. With once set, later contacts do nothing.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;

[Serializable]
public class AnimationSwitch : MonoBehaviour
{
	public GameObject animationObject;
	public SwitchType switchType;
	public bool once;
	private bool activated;
	public AnimationSwitch()
	{
		switchType = SwitchType.Toggle;
		once = false;
		activated = false;
	}

	public void OnCollisionEnter(Collision coll)
	{
		// Collisions reuse the trigger logic with the collider that was hit.
		OnTriggerEnter(coll.collider);
	}

	public void OnTriggerEnter(Collider other)
	{
		if (!RuntimeServices.EqualityOperator(other.GetComponent(typeof(Ball)), null))
		{
			if (!activated)
			{
				if (this.animation)
				{
					this.animation.Play();
				}
				if (this.audio)
				{
					this.audio.Play();
				}
				if (animationObject.animation.isPlaying)
				{
					if (switchType != SwitchType.SwitchOn)
					{
						animationObject.animation.Stop();
					}
					// Emission turns off whenever animationObject was playing, even for SwitchOn,
					// which leaves the animation running.
					if (animationObject.particleEmitter)
					{
						animationObject.particleEmitter.emit = false;
					}
				}
				else if (switchType != SwitchType.SwitchOff)
				{
					animationObject.animation.Play();
					if (animationObject.audio)
					{
						animationObject.audio.Play();
					}
				}
				if (once)
				{
					activated = true;
				}
			}
		}
		return;
	}

	public void Main()
	{
	}

}
