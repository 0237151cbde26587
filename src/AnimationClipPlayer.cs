/*
 * On contact, crossfades animationObject to the named clip, waits that clip's length, then resumes
 * the default animation; trigger entry runs the same coroutine.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using System;

[Serializable]
public class AnimationClipPlayer : MonoBehaviour
{
	public GameObject animationObject;
	public string clipID;
	public AnimationClipPlayer()
	{
		clipID = string.Empty;
	}

	public IEnumerator OnCollisionEnter()
	{
		if (animationObject.animation)
		{
			if (this.audio)
			{
				this.audio.Play();
			}
			animationObject.animation.CrossFade(clipID, 0.1f);
			// clipID must name a state on animationObject, since its clip length is read here.
			yield return new WaitForSeconds(animationObject.animation[clipID].clip.length);
			// Play with no name plays the default clip.
			animationObject.animation.Play();
		}
		yield break;
	}

	public void OnTriggerEnter()
	{
		StartCoroutine(OnCollisionEnter());
		return;
	}

	public void Main()
	{
	}

}
