/*
 * A shield that loses one hit each time a CandyStrawberry not yet marked as hit strikes it, at
 * most once per second. It flashes bright while recently hit and fades as hits run out. When the
 * hit count reaches exactly zero it plays a death sound and, five seconds later, asks GameManager
 * to finish the level.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Candyshield : MonoBehaviour
{
	public int hitCount = 5;
	public float hitTime = -1;
	public AudioClip shieldHit;
	public AudioClip shieldDead;
	/// <summary>
	/// Stored as a float so hitCount/maxHitCount divides as a float: 3 of 5 hits left gives 0.6,
	/// capping alpha at 0.24.
	/// </summary>
	private float maxHitCount = 0;
	public virtual void  Start ()
	{
		maxHitCount = hitCount;
	}
	public virtual IEnumerator  OnCollisionEnter ( Collision coll )
	{
		if (coll.transform.GetComponent<CandyStrawberry>() && !coll.transform.GetComponent<CandyStrawberry>().hit && Time.timeSinceLevelLoad-hitTime>1)
		{
			// Marking the strawberry stops it from counting again until its own reset clears the
			// flag.
			coll.transform.GetComponent<CandyStrawberry>().hit = true;
			hitCount--;
			hitTime = Time.timeSinceLevelLoad;
			AudioSource.PlayClipAtPoint(shieldHit, transform.position);
			if (hitCount==0)
			{
				AudioSource.PlayClipAtPoint(shieldDead, transform.position);
				yield return new WaitForSeconds(5);
				GameManager.singleton.StartCoroutine(GameManager.singleton.FinishLevel());
			}
		}
	}
	public virtual void  Update ()
	{
		if (Time.timeSinceLevelLoad-hitTime<1)
		{
			renderer.material.SetColor("_TintColor", new Color(Random.value,Random.value,1,0.8f+0.3f*Random.value));
		}
		else
		{
			renderer.material.SetColor("_TintColor", new Color(Random.value,Random.value,Random.value,0.4f*(hitCount/maxHitCount)*Random.value));
		}
		renderer.material.mainTextureOffset = new Vector2(Random.value,Random.value);
	}
}
