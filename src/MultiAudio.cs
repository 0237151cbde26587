/*
 * Plays one clip picked at random; integer Random.Range never returns clips.Length.
 */
using UnityEngine;
[System.Serializable]
public class MultiAudio : MonoBehaviour
{
	public AudioClip[] clips;
	public virtual void  Play ()
	{
		audio.clip = clips[Random.Range(0,clips.Length)];
		audio.Play();
	}
}
