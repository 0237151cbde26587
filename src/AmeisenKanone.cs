/*
 * Shows a growing "Zzz" sleep bubble above this object while its cannon holds no ball, and zeroes
 * the bubble's lifetime once a ball is captured. Update starts SleepBubble every frame, but the
 * _lock flag lets only one run at a time, so a new bubble appears about every 3.5 s. Trigger
 * entries on this object are passed on to the cannon.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;



[Serializable]
public class AmeisenKanone : MonoBehaviour {

	// Inspector data
	public GameObject bubble;
	public Cannon cannon;
	/// <summary>
	/// Holds the last bubble created and is not cleared after it expires, so every read goes
	/// through Unity's null test.
	/// </summary>
	private GameObject curBubble = null;
	/// <summary>
	/// True while a SleepBubble run is active, from creation until 3 s after the last text step.
	/// </summary>
	private bool _lock = false;

	public AmeisenKanone () {
	}
	
	public void OnTriggerEnter(object coll)
	    {
		    // Forwards only when a cannon is assigned, casting the argument to Collider for it.
		    if (cannon) cannon.OnTriggerEnter((Collider)coll);
	}
	
	
	
	
	
	public IEnumerator SleepBubble () {
	    if (_lock) yield break; // only one at a time can live
		_lock = true;


		
		// Hooked to this object with a 3 s lifetime, so the bubble may expire before the lock
		// clears.
		curBubble = (GameObject)Instantiate(bubble);
		
		var pos = curBubble.transform.position;
		pos.x = 10000;
		curBubble.transform.position = pos;
		
		
		((Bubble)curBubble.GetComponent(typeof(Bubble))).hookObject = gameObject; 
		((Bubble)curBubble.GetComponent(typeof(Bubble))).timeToLive = 3;
		((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("z");
		// Twelve steps of 0.04 s grow the text in about 0.48 s. Each step skips the update if the
		// bubble object is gone by then.
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("Zz");
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("Zzz");
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("Zzzz");
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("Zzzzz");
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("Zzzzzz");
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("Zzzzzzz");
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("ZzzZzzz");
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("ZzzZzzzz");
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("ZzzZzzzzz");
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("ZzzZzzzzzz");
		yield return new WaitForSeconds(0.04f);
		if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).SetText("ZzzZzzzzzz...");
		yield return new WaitForSeconds(3);
		_lock = false;
	
	
	}
	
	public void Update () {
	    // With no cannon assigned, the else branch runs and bubbles keep appearing.
	    if (cannon && cannon.capturedBall)
	    {
	    // Zeroes the current bubble's timeToLive while a ball is captured; no new bubble is
	    // started during that time.
	    if (curBubble) ((Bubble)curBubble.GetComponent(typeof(Bubble))).timeToLive=0;
	    } else
	    {
	     // Called every frame; while _lock is set, the coroutine ends in its first step.
	     StartCoroutine(SleepBubble());
	    }
	}
	

	 
	
	public void Main () {
	
	}
}
