/*
 * Moves the object along world +x every physics step; speed starts at 10 units per second and
 * grows by 0.6 each second.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class ufo : MonoBehaviour {
	public float v;
	public float accel;
	public ufo() {
		v = 10.0f;
		accel = 0.6f;
	}
	public void FixedUpdate() {
		var transformTarget = transform.position;
		transformTarget.x = transform.position.x + Time.deltaTime * v;
		transform.position = transformTarget;
		v += accel * Time.deltaTime;
	}
	public void Main() {
	}
	
}
