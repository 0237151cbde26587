/*
 * Reports once to the scene's Drache on the first frame its rigidbody is non-kinematic; activated
 * blocks any repeat reports.
 */
using UnityEngine;
[System.Serializable]
public class DrachenTrigger : MonoBehaviour
{
	public bool activated = false;
	public virtual void  Update ()
	{
		if (!rigidbody.isKinematic)
		{
			if (activated)
			{
				return;
			}
			activated = true;
			Drache drache = (Drache)UnityEngine.Object.FindObjectOfType(typeof(Drache));
			drache.StartCoroutine(drache.DrachenTrigger());
		}
	}
}
