/*
 * On any collision, spawns a coin and strips the collider and renderer so the object vanishes at
 * once. Then moves the parent's particle emitter here, bursts 250 particles and removes the object
 * after three seconds.
 */
using UnityEngine;
using System.Collections;
using System;  

	
//BON BON
[Serializable]
public class BonBon : MonoBehaviour {
	
	public GameObject coin;
	
	public IEnumerator OnCollisionEnter () {
		Instantiate(this.coin, transform.position, Quaternion.identity);
		Destroy(collider);
		Destroy(renderer);
		Component trails = transform.parent.GetComponentInChildren(typeof(ParticleEmitter));
		if (trails) {
		    trails.transform.position = transform.position;
		    ((ParticleEmitter)trails).Emit(250);
		}
		if (audio) audio.Play();
		yield return new WaitForSeconds(3);
		Destroy(this.gameObject);
	}

	public void Main () {}
}
