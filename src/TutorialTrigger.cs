/*
 * Passes each trigger entry on to the target's OnTriggerEnter handlers, and does nothing if there
 * are none.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class TutorialTrigger : UnityEngine.MonoBehaviour
{
	public GameObject target;
	
	public virtual void OnTriggerEnter()
	{
		target.SendMessage("OnTriggerEnter",null,SendMessageOptions.DontRequireReceiver);
	}
}
