/*
 * Once the boss's x position drops below a fixed threshold, this object is released to fall under
 * physics, with sound, particles and a camera shake. About eight seconds later it snaps back to
 * its starting pose, and can fire again if the boss is still past the threshold.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class CandyBossAttack : MonoBehaviour
{
	public Transform boss;
	public ParticleEmitter part;
	/// <summary>
	/// Guards Update so only one Push coroutine runs at a time; it is cleared only at the very end
	/// of Push.
	/// </summary>
	private bool pushed = false;
	private Vector3 startPos;
	public virtual void  Start ()
	{
		startPos = transform.position;
	}
	public virtual IEnumerator  Push ()
	{
		if (audio)
		{
			audio.Play();
		}
		pushed = true;
		if (part)
		{
			part.emit = true;
		}
		((BallFollow)FindObjectOfType(typeof(BallFollow))).shake = 0.1f;
		// A random wait of 0 to 0.6 seconds comes before physics takes over; shake and particles
		// have already started.
		yield return new WaitForSeconds(Random.value*0.6f);
		rigidbody.isKinematic = false;
		rigidbody.WakeUp();
		yield return new WaitForSeconds(1);
		((BallFollow)FindObjectOfType(typeof(BallFollow))).shake = 0;
		if (part)
		{
			part.emit = false;
		}
		yield return new WaitForSeconds(7);
		rigidbody.isKinematic = true;
		transform.position = startPos;
		transform.rotation = Quaternion.identity;
		pushed = false;
	}
	public virtual void  Update ()
	{
		if (!pushed)
		{
			if (boss.position.x<(-444))
			{
				StartCoroutine(Push());
			}
		}
	}
}
