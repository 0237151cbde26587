/*
 * Counts down by one on each DrachenTrigger call. At zero it removes the colliders and animations
 * on itself and its children and adds a Rigidbody. It then destroys destroyObj, or finishes the
 * level after six seconds if none is set.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Drache : MonoBehaviour
{
	public int numTriggers = 7;
	public GameObject destroyObj;
	public virtual IEnumerator  DrachenTrigger ()
	{
		numTriggers--;
		if (numTriggers==0)
		{
			foreach (Collider col in GetComponentsInChildren<Collider>()) {
				Destroy(col);
			}
			foreach (Animation ani in GetComponentsInChildren<Animation>()) {
				Destroy(ani);
			}
			gameObject.AddComponent<Rigidbody>();
			if (audio)
			{
				audio.Play();
			}
			if (destroyObj)
			{
				Destroy(destroyObj);
			}
			else
			{
				yield return new WaitForSeconds(6);
				GameManager.singleton.StartCoroutine(GameManager.singleton.FinishLevel());
			}
		}
	}
}
