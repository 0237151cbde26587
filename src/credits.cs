/*
 * Waits twice the animation clip's length plus five seconds, then has GameManager finish the
 * level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class credits : UnityEngine.MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(this.animation.clip.length*2+5);
		GameManager.singleton.StartCoroutine(GameManager.singleton.FinishLevel());
	}
}
