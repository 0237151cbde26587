/*
 * Boss part that takes hitCount ball hits, each one playing a hit sound and an animation. The
 * activated flag blocks further hits for half a second after each one. On the last hit its parent
 * gets a Rigidbody and a random spin, and end animations and particles play. Then either the level
 * finishes after five seconds or the camera shakes for ten.
 */
using UnityEngine;
using System.Collections;
using System;  

//BOSSTEIL


[Serializable]
public class RattenBoss : MonoBehaviour {

	public int hitCount = 3;
	public bool activated = false;
	public Animation doneAnim1;
	public Animation doneAnim2;
	public ParticleEmitter killParticles;
	public bool goal = false;
	public AudioClip hit;
	public AudioClip dead;

	public IEnumerator OnCollisionEnter( Collision collisionInfo ) {
		if(activated) yield break;
		if(collisionInfo.rigidbody.GetComponent(typeof(Ball)) != null) {
			if(hit) AudioSource.PlayClipAtPoint(hit, transform.position);
			activated = true;
			// With hitCount 3, the third separate hit brings it to zero.
			hitCount--;
			if (transform.parent.parent.animation) transform.parent.parent.animation.Play();
			else this.animation.Play();
			if (hitCount == 0) {
				if (!goal) transform.parent.animation.Play("die");
				if(dead) AudioSource.PlayClipAtPoint(dead, transform.position);
				if(killParticles) {
					killParticles.minEmission = 100;
					killParticles.maxEmission = 100;
				}
				transform.parent.gameObject.AddComponent(typeof (Rigidbody));
				transform.parent.rigidbody.angularVelocity = UnityEngine.Random.onUnitSphere * 0.5f;
				if(doneAnim1) doneAnim1.Play();
				if(doneAnim2) doneAnim2.Play();
				if (goal) {
					yield return new WaitForSeconds(5);
					GameManager.singleton.StartCoroutine_Auto(GameManager.singleton.FinishLevel());
				} else {
					((BallFollow)FindObjectOfType(typeof(BallFollow))).shake = 0.1f;
					yield return new WaitForSeconds(10);
					((BallFollow)FindObjectOfType(typeof(BallFollow))).shake = 0f;
				}
				Destroy(this);
			}
			yield return new WaitForSeconds( 0.5f );
        activated = false;
        }
    }


	public void Main () {}
}
