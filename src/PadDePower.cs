/*
 * Zones that weaken jump pads and lock camera scrolling while the ball is inside any of them. The
 * static fields are shared by every instance. numDePowers counts occupied zones, so only the first
 * entry applies the changes and only the last exit undoes them. oldvelo keeps the pad speed to
 * restore.
 */
using UnityEngine;
using System;  

	

[Serializable]
public class PadDePower : MonoBehaviour {

	public bool depower = true;
	public float empower = 0f;
	public float depowerv = 0f;
	private static GameObject showPath;
	private static float oldvelo = 0f;
	private static int numDePowers = 0;

	/// <summary>
	/// A new level clears the count and makes this instance's empower the speed restored on exit.
	/// </summary>
	public void OnLevelWasLoaded () {
		oldvelo = empower;
		numDePowers = 0; 
	}

	public void OnTriggerEnter(Collider coll) {
		if(coll.GetComponent(typeof (Ball))) {
			numDePowers++;
			if (numDePowers==1){
				if (depower) {
					foreach(JumpPad pad in FindObjectsOfType(typeof(JumpPad))) {
						// Zero speeds are not saved, so repeated depowering keeps the last
						// positive speed.
						if (pad.velo > 0) oldvelo = pad.velo;
						pad.velo = depowerv;
						if (depowerv == 0) pad.bouncyness = 0.5f;
					}
					if (depowerv == 0) {
						showPath = GameObject.Find("ShowPath");
						if(showPath) showPath.active = false;
					}
				}
				((BallFollow)(Camera.main).GetComponent(typeof(BallFollow))).allowFreeYScroll = false;
				((BallFollow)(Camera.main).GetComponent(typeof(BallFollow))).constantYScroll = -3;
				((BallFollow)(Camera.main).GetComponent(typeof(BallFollow))).minY = 65;
			}
		}
	}


	public void OnTriggerExit(Collider coll) {
		if(coll.GetComponent(typeof (Ball))) {
		numDePowers--;
			if (numDePowers==0){
				foreach(JumpPad pad in FindObjectsOfType(typeof(JumpPad))) {
					pad.velo = oldvelo;
					pad.bouncyness = 0f;
				}
				if(showPath) showPath.active = true;
				((BallFollow)(Camera.main).GetComponent(typeof(BallFollow))).allowFreeYScroll = true;
				((BallFollow)(Camera.main).GetComponent(typeof(BallFollow))).minY = 32;
			}
		}
	}

	public void Main () {}
}
