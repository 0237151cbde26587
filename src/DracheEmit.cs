/*
 * Emits particles and starts its sound whenever the local z rotation is above 300 degrees.
 */
using UnityEngine;
[System.Serializable]
public class DracheEmit : MonoBehaviour
{
	public virtual void  Update ()
	{
		particleEmitter.emit = transform.localRotation.eulerAngles.z>300;
		if (particleEmitter.emit&&!audio.isPlaying)
		{
			audio.Play();
		}
	}
}
