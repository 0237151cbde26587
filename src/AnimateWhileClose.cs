/*
 * Plays this object's animations only while the ball is near or the object is visible. Start gives
 * every clip a random phase, then turns off the distance check in Update when a renderer exists,
 * leaving the visibility callbacks to start and stop playback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Runtime;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class AnimateWhileClose : MonoBehaviour
{
	public int dist;
	/// <summary>
	/// Offset from this object's position to the point that distance is measured from.
	/// </summary>
	public Vector3 pos;
	public AnimateWhileClose()
	{
		dist = 30;
	}

	public void Start()
	{
		AnimationState state;
		IEnumerator enumerator = ((IEnumerable)this.animation).GetEnumerator();
		while (enumerator.MoveNext())
		{
			state = (AnimationState)RuntimeServices.Coerce(enumerator.Current, typeof(AnimationState));
			state.normalizedTime = UnityEngine.Random.value;
			UnityRuntimeServices.Update(enumerator, state);
		}
		if (this.renderer)
		{
			this.enabled = false;
		}
		return;
	}

	public void Update()
	{
		GameObject go = GameManager.singleton.ball;
		if (null != go)
		{
			Vector3 diff = go.transform.position - (this.transform.position + pos);
			// With z dropped, distance is measured in the x-y plane only; with dist 30, a ball 20
			// right and 25 up gives 1025, over 900, so the animation stops.
			diff.z = 0;
			if (diff.sqrMagnitude < (((float)dist) * ((float)dist)))
			{
				if (!this.animation.isPlaying)
				{
					this.animation.Play();
				}
			}
			else if (this.animation.isPlaying)
			{
				this.animation.Stop();
			}
		}
		return;
	}

	public void OnBecameVisible()
	{
		if (!this.animation.isPlaying)
		{
			this.animation.Play();
		}
		return;
	}

	public void OnBecameInvisible()
	{
		if (this.animation.isPlaying)
		{
			this.animation.Stop();
		}
		return;
	}

	public void Main()
	{
	}

}
