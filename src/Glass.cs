/*
 * Plays a knock sound on hard enough hits and a shatter sound when the object drops below height
 * 1.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class Glass : UnityEngine.MonoBehaviour
{
	public AudioClip klong;
	public AudioClip klirr;

	public virtual void OnCollisionEnter(Collision coll)
	{
		if (!audio.isPlaying)
		{
			audio.clip = this.klong;
			// Relative speed 1.5 gives volume 0.75, which plays; speed 1 gives 0.5, which is not
			// above 0.5, so it stays silent.
			audio.volume = Mathf.Clamp01(coll.relativeVelocity.magnitude*0.5f);
			if (audio.volume > 0.5f)
			{
				audio.Play();
				return;
			}
		}
	}

	public virtual void Update()
	{
		if (this.transform.position.y < 1)
		{
			this.audio.clip = this.klirr;
			this.audio.Play();
			Destroy(this);
		}
	}
}
