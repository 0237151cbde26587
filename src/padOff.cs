/*
 * When a Ball enters, disables the PadMaker and deactivates the JumpPad object that each
 * FindObjectOfType call returns.
 */
using UnityEngine;
using System;  

	

[Serializable]
public class PadOff : MonoBehaviour {
	
	public void OnTriggerEnter(Collider coll) {
		if(coll.GetComponent(typeof (Ball)) == null) return;
		if(FindObjectOfType(typeof (PadMaker))) ((PadMaker)FindObjectOfType(typeof (PadMaker))).enabled = false;
		if(FindObjectOfType(typeof (JumpPad))) ((JumpPad)FindObjectOfType(typeof (JumpPad))).gameObject.active = false;
		
	}

	public void Main () {}
}
