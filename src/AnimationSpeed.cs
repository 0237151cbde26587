/*
 * Gives every animation state on this object the same playback speed and starting normalized time
 * once at Start; speed 2 with time 0.5 starts each clip halfway through at double speed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Runtime;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class AnimationSpeed : MonoBehaviour
{
	public float speed;
	public float time;
	public AnimationSpeed()
	{
		speed = 1f;
		time = 0f;
	}

	public void Start()
	{
		AnimationState state;
		IEnumerator enumerator = ((IEnumerable)this.animation).GetEnumerator();
		while (enumerator.MoveNext())
		{
			state = (AnimationState)RuntimeServices.Coerce(enumerator.Current, typeof(AnimationState));
			state.speed = speed;
			UnityRuntimeServices.Update(enumerator, state);
			state.normalizedTime = time;
			UnityRuntimeServices.Update(enumerator, state);
		}
		return;
	}

	public void Main()
	{
	}

}
