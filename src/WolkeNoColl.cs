/*
 * At start, turns off collisions between this collider and every other collider under the same
 * parent.
 */
using UnityEngine;
using System;  

//BOSSWOLKE


[Serializable]
public class WolkeNoColl : MonoBehaviour {
	
	public void Start() {
		foreach(Collider collidoro in (this.transform.parent).GetComponentsInChildren(typeof(Collider))) {
			if(collidoro != this.collider) {
				Physics.IgnoreCollision(collidoro, this.collider);
			}
		}
	}

	public void Main () {}
}
