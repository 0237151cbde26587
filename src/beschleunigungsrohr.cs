/*
 * Pushes a touching Ball along the tube: each contact with a Ball stores its rigidbody and arms a
 * 0.2 second timer, and while the timer runs, FixedUpdate overwrites that ball's velocity each
 * physics step.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class Beschleunigungsrohr : MonoBehaviour {
	public float v;
	public float grad;
	private float lastColl;
	private Rigidbody collRB;
	public bool useTransform;
	public Beschleunigungsrohr() {
		v = 20.0f;
		grad = 5.0f;
		lastColl = 0.0f;
		useTransform = true;
	}
	public void OnCollisionEnter(Collision coll) {
		if (!RuntimeServices.EqualityOperator(coll.transform.GetComponent(typeof(Ball)), null)) {
			collRB = coll.rigidbody;
			lastColl = 0.2f;
		}
	}
	public void OnCollisionStay(Collision coll) {
		this.OnCollisionEnter(coll);
	}
	public void FixedUpdate() {
		// OnCollisionStay refreshes the timer on every contact step, so the push goes on for 0.2
		// seconds after the last contact.
		if (lastColl > 0) {
			lastColl -= Time.deltaTime;
			var targetDir = collRB.transform.position;
			targetDir.y = 0;
			if (useTransform) {
				targetDir.x = targetDir.x - transform.position.x;
			} else {
				targetDir.x = targetDir.x - 10;
			}
			targetDir = targetDir.normalized;
			var targetDir2 = targetDir;
			// The flattened direction is turned 90 degrees about Y, (x, z) to (z, -x), e.g.
			// (1,0,0) to (0,0,-1). Defaults give speed 20 plus 20/5 = 4 downward.
			targetDir2.x = targetDir.z;
			targetDir2.z = -targetDir.x;
			collRB.velocity = targetDir2 * v + Vector3.down * v / grad;
		}
	}
	public void Main() {
	}
	
}
