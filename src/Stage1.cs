/*
 * Stage1 acts once, on its first collision: it plays its AudioSource if it has one, sets
 * BossTrigger.stage1[id] and plays buttons1 (id below 3), buttons2 (id 3 or 4) or buttons3 on the
 * Animation of its fourth ancestor. box destroys its object on the first Update that finds every
 * entry of triggers null, so an empty array destroys it at once.
 */
using UnityEngine;
[System.Serializable]
public class Stage1 : MonoBehaviour
{
	public int id = 0;
	private bool activated = false;
	public virtual void  OnCollisionEnter ()
	{
		if (activated)
		{
			return;
		}
		activated = true;
		if (audio)
		{
			audio.Play();
		}
		BossTrigger.stage1 [ id ] = true;
		if (id<3)
		{
			transform.parent.parent.parent.parent.animation.Play("buttons1");
		}
		else
		if (id<5)
		{
			transform.parent.parent.parent.parent.animation.Play("buttons2");
		}
		else
		{
			transform.parent.parent.parent.parent.animation.Play("buttons3");
		}
	}
}
[System.Serializable]
public class box : MonoBehaviour
{
	public GameObject[] triggers;
	public virtual void  Update ()
	{
		bool allGone = true;
		GameObject trigger;
		int index = 0;
		while (index<triggers.Length)
		{
			trigger = triggers[index];
			if (trigger!=null)
			{
				allGone = false;
			}
			index++;
		}
		if (allGone)
		{
			Destroy(gameObject);
		}
	}
}
