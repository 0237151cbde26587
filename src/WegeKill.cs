/*
 * Kills a ball that hits this object mostly along the z axis, showing message and playing any
 * attached sound.
 */
using UnityEngine;

[System.Serializable]
public class WegeKill : UnityEngine.MonoBehaviour
{
	public string message;

	public WegeKill()
	{
		message = "Oh, no!!!";
	}
	
	public virtual void OnCollisionEnter(Collision coll)
	{
		if (coll.rigidbody.GetComponent(typeof(Ball)) != null)
		{
				if(Mathf.Abs(coll.contacts[0].normal.z)>0.5f)
				{
					GameManager.singleton.StartCoroutine(GameManager.singleton.KillBall(message));
					
					if(audio != null)
						audio.Play();
					
				}
		}
	}
}
