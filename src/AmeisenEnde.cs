/*
 * Plays a one-time end-of-level cutscene when a ball enters this trigger. The ball is frozen at a
 * fixed spot and the main camera moves in scripted steps. Speech bubbles and the ball's own lines
 * then show a localized dialogue. A second animation, sounds and a spinning rise of the ball's
 * character model follow, and the GameManager's FinishLevel coroutine is started last. The whole
 * sequence runs in the OnTriggerEnter coroutine, timed by WaitForSeconds and WaitForFixedUpdate,
 * and the activated flag is the only state kept between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AmeisenEnde : MonoBehaviour
{
	public Animation anim1;
	public Animation anim2;
	/// <summary>
	/// Set on the first ball entry and never reset, so every later trigger entry ends at once.
	/// </summary>
	public bool activated = false;
	
	/// <summary>
	/// Clip swapped into this object's AudioSource for the final spin, after its default clip has
	/// played once.
	/// </summary>
	public AudioClip wirbelflug;
	
	// Inspector data

	public GameObject chatPartner;
	/// <summary>
	/// Prefab instantiated for each speech bubble; bubbleHook is passed to each bubble as its
	/// hookObject.
	/// </summary>
	public GameObject bubble;
	public GameObject bubbleHook;
	
	public IEnumerator OnTriggerEnter(object coll) // As soon as a ball enters the trigger zone
	{
		var collComponent = (Component)coll;

		// don't do anything if component isn't being triggered by a ball
		if ((activated) || (collComponent.GetComponent(typeof(Ball)) == null))	{
			// A repeat entry and any collider without a Ball component both leave without changing
			// any state.
			yield break;
		}

		activated = true;
		anim1.Play();
		// Kinematic so physics no longer moves the ball while its position and facing are set
		// directly.
		collComponent.rigidbody.isKinematic = true;
		collComponent.transform.position = new Vector3(-448, 102, 0);
		collComponent.transform.rotation = Quaternion.Euler(0, 180, 0);

		// 50 steps of 0.3 move the camera 15 units toward negative z over about one second (50 ×
		// 0.02 s).
		for (int i=0; i<50; i++)
		{
		Vector3 camPos = Camera.main.transform.position;
		camPos.z = Camera.main.transform.position.z-0.3f;
		Camera.main.transform.position = camPos;
		yield return new WaitForSeconds(0.02f);
		}
		
		yield return new WaitForSeconds(1);
		// First conversation
		var skipTalk = false;
		
		// ---> Say bubble
		
		var bubbleInst =  (GameObject)Instantiate(bubble);
		var bubblePos = bubbleInst.transform.position;
		bubblePos.x = 10000;
		bubbleInst.transform.position = bubblePos;
		((Bubble)bubbleInst.GetComponent(typeof(Bubble))).hookObject = bubbleHook; 
		((Bubble)bubbleInst.GetComponent(typeof(Bubble))).timeToLive = 12;
		// Only languages 0, 1 and 2 have text; any other value leaves the bubble without text
		// being set.
		switch (GameManager.singleton.language)
		{
		case 0:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("Stop! You are not welcome here.");
			break;
		case 1:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("Halt! Du bist hier nicht Willkommen.");
			break;
		case 2:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("Stop! Tu n'es pas le bienvenu ici.");
			break;
		}

		// Wait a while or until return is pressed
		for (int i=0; i<40; i++)
		{
		// Each pass waits 0.06 s, so 40 passes give about 2.4 s. Once return is seen, skipTalk
		// stays true for the rest of the scene, and this pause and every later one run through
		// without yielding.
		if (!skipTalk)
		{
			yield return new WaitForSeconds (0.06f);
			if (Input.GetKey("return")) {skipTalk = true;}
		}
			
		}

		((Ball)collComponent.transform.GetComponent(typeof(Ball))).StartCoroutine(((Ball)collComponent.transform.GetComponent(typeof(Ball))).Talk(3));
		// The ball's Talk(3) coroutine runs on the ball itself alongside its localized Say line.
		switch (GameManager.singleton.language)
		{
		case 0:
			((Ball)collComponent.transform.GetComponent(typeof(Ball))).Say("But my friends have been captured by a metallic monster. Please help me.", 3);
			break;
		case 1:
			((Ball)collComponent.transform.GetComponent(typeof(Ball))).Say("Aber meine Freunde wurde von einem metallenen Monster entführt. Bitte helfen Sie mir.", 3);
			break;
		case 2:
			((Ball)collComponent.transform.GetComponent(typeof(Ball))).Say("Mais tous mes amis ont été enlevé par le monstre métallique. S'il vous plaît, aidez-moi.", 3);
			break;
		}
		



		for (int i=0; i<40; i++)
		{
		if (!skipTalk)
		{
			yield return new WaitForSeconds (0.06f);
			if (Input.GetKey("return")) {skipTalk = true;}
		}
			
		}

		// ---> Say bubble
		bubbleInst =  (GameObject)Instantiate(bubble);
		// This one bubble instance is reused for the next three lines; its 9 s lifetime covers
		// pauses of about 1.8 + 2.4 + 2.4 = 6.6 s.
		bubblePos = bubbleInst.transform.position;
		bubblePos.x = 10000;
		bubbleInst.transform.position = bubblePos;
		((Bubble)bubbleInst.GetComponent(typeof(Bubble))).hookObject = bubbleHook; 
		((Bubble)bubbleInst.GetComponent(typeof(Bubble))).timeToLive = 9;
		switch (GameManager.singleton.language)
		{
		case 0:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("You will go on a long journey.");
			break;
		case 1:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("Es erwartet dich eine lange Reise.");
			break;
		case 2:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("Tu vas faire un long voyage.");
			break;
		}
		for (int i=0; i<30; i++)
		{
		if (!skipTalk)
		{
			yield return new WaitForSeconds (0.06f);
			if (Input.GetKey("return")) {skipTalk = true;}
		}
			
		}
		
		switch (GameManager.singleton.language)
		{
		case 0:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("Three keepers must be defeated to gain access to the world of shadows.");
			break;
		case 1:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("Du musst drei Wächter besiegen um Zutritt zur Schattenwelt zu erlangen.");
			break;
		case 2:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("Tu devras gagner contre trois gardes pour accèder au monde des ombres.");
			break;
		}
		for (int i=0; i<40; i++)
		{
		if (!skipTalk)
		{
			yield return new WaitForSeconds (0.06f);
			if (Input.GetKey("return")) {skipTalk = true;}
		}
			
		}

		switch (GameManager.singleton.language)
		{
		case 0:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("I will open the first gate for you but then you will have to cope with it alone.");
			break;
		case 1:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("Ich öffne dir die erste Pforte, ab dann musst du allein zurecht kommen.");
			break;
		case 2:
			((Bubble)bubbleInst.GetComponent(typeof(Bubble))).SetText("Je t'ouvre la première porte, mais ensuite tu te débrouilleras tout seul.");
			break;
		}
		
		for (int i=0; i<40; i++)
		{
		if (!skipTalk)
		{
			yield return new WaitForSeconds (0.06f);
			if (Input.GetKey("return")) {skipTalk = true;}
		}
			
		}
		
		// After the dialogue, the second animation and its own AudioSource start together.
		anim2.Play();
		anim2.audio.Play();
		// Removing BallFollow from the main camera hands the camera's position over to the
		// scripted loop below.
		Destroy(Camera.main.GetComponent(typeof(BallFollow)));
		// 50 steps move the camera +40 in z and −5 in y, and tilt it by −25° about its x axis,
		// within about one second.
		for (int i=0; i<50; i++)
		{
			Vector3 camPos = Camera.main.transform.position;
			camPos.z = Camera.main.transform.position.z+0.8f;
			Camera.main.transform.position = camPos;
			camPos = Camera.main.transform.position;
			camPos.y = Camera.main.transform.position.y-0.1f;
			Camera.main.transform.position = camPos;
			Camera.main.transform.Rotate(-0.5f, 0, 0);
			yield return new WaitForSeconds(0.02f);
		}
		
		
		yield return new WaitForSeconds(5.5f);
		
		
		// This object's AudioSource plays its current clip for 1.5 s before the clip is replaced
		// with wirbelflug.
		audio.Play();			
		yield return new WaitForSeconds(1.5f);
		audio.clip = wirbelflug;
		audio.Play();
		var mainchar =  collComponent.transform.Find("mainchar_ani");
		// Unparenting lets the character model rise on its own while the ball stays at its fixed
		// spot.
		mainchar.parent = null;
		// Runs for 4 s of fixed steps. At a 0.02 s step that is 200 passes, turning 1800° per
		// second (20 turns in total) and rising 10 units per second (40 units in total).
		for (int i=0; i<(4/Time.fixedDeltaTime); i++)
		{
		mainchar.Rotate(0, -Time.fixedDeltaTime*360*5, 0);

		Vector3 mainPos = mainchar.position;
		mainPos.y += Time.fixedDeltaTime*10;
		mainchar.position = mainPos;
		
		yield return new WaitForFixedUpdate();
		
		}
		// FinishLevel is started on the found GameManager, so it runs as that object's coroutine.
		var gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		gameManager.StartCoroutine(gameManager.FinishLevel());
	}
	
	public void Main () {
	
	}
}
