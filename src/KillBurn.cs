/*
 * Coroutine that kills an object in stages: it drops the collider, bursts the child emitter at 200
 * for half a second and then holds it at 50, removes any HingeJoint, hands the body to physics,
 * plays its sound if present, and destroys the whole object three seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class KillBurn : MonoBehaviour {
	public IEnumerator KillTrigger() {
		if (collider) {
			UnityEngine.Object.Destroy(collider);
		}
		var particleEmitter = GetComponentInChildren(typeof(ParticleEmitter));
		RuntimeServices.SetProperty(particleEmitter, "emit", true);
		RuntimeServices.SetProperty(particleEmitter, "minEmission", 200);
		RuntimeServices.SetProperty(particleEmitter, "maxEmission", 200);
		yield return new WaitForSeconds(0.5f);
		RuntimeServices.SetProperty(particleEmitter, "minEmission", 50);
		RuntimeServices.SetProperty(particleEmitter, "maxEmission", 50);
		if (GetComponent(typeof(HingeJoint))) {
			UnityEngine.Object.Destroy(GetComponent(typeof(HingeJoint)));
		}
		// A body is added when missing so the lines below have one to unfreeze and wake.
		if (!rigidbody) {
			gameObject.AddComponent(typeof(Rigidbody));
		}
		if (audio) {
			audio.Play();
		}
		rigidbody.isKinematic = false;
		rigidbody.WakeUp();
		yield return new WaitForSeconds(3f);
		UnityEngine.Object.Destroy(gameObject);
		yield break;
	}
	public void Main() {
	}
	
}
