/*
 * Forwards KillTrigger to the parent object, so hitting a child kills the parent.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class KillParent : MonoBehaviour {
	public void KillTrigger() {
		transform.parent.SendMessage("KillTrigger");
	}
	public void Main() {
	}
	
}
