/*
 * When a Ball first enters this trigger, a scripted conversation runs as a coroutine: the ball is
 * frozen at chatPos, the ShowPath object is hidden and the main camera slides forward. The ball
 * greets, then a speech bubble hooked to bubbleHook steps through text pages in the language
 * chosen by GameManager.singleton.language while chatPartner plays its talk animation. Holding
 * Return cuts the remaining pauses short. Afterwards the camera slides back, the path reappears,
 * the partner's animation stops and the ball is released and made to jump. Awake separately tints
 * the main camera's skybox.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class CrystalTalk : MonoBehaviour
{
	public Transform chatPos;
	public GameObject chatPartner;
	public GameObject bubble;
	public GameObject bubbleHook;
	
	/// <summary>
	/// Set on the first Ball entry and never reset, so the conversation runs only once per instance
	/// of this component.
	/// </summary>
	private bool activated = false;
	
	/// <summary>
	/// Tints the main camera's Skybox material light grey; if the main camera has no Skybox
	/// component, reading its material throws.
	/// </summary>
	public void Awake ()
	{
		((Skybox)Camera.main.GetComponent(typeof(Skybox))).material.SetColor("_Tint", new Color(0.8f, 0.8f, 0.8f, 1));
	}

	public IEnumerator OnTriggerEnter(Collider coll)
	{
		if (!activated && coll.transform.GetComponent(typeof(Ball)) != null)
		{
			// Once Return is seen held, this stays true and every later dialogue wait loop runs
			// its remaining iterations without yielding; the camera loops still wait.
			var skipTalk = false;
			
			// activated, stop Triggering
			activated = true;
			
			// stop ball rolling
			coll.transform.position = chatPos.position;
			// Pins the ball at chatPos facing 90 degrees about Y; kinematic keeps physics from
			// moving it until it is released at the end.
			coll.transform.rotation = Quaternion.Euler(0, 90, 0);
			coll.rigidbody.velocity = Vector3.zero;
			coll.rigidbody.isKinematic = true;
			
			// FindObjectOfType finds only an active ShowPath, so one must be present and active
			// here or this line throws; the same object is shown again after the talk.
			var showPathObject = ((ShowPath)FindObjectOfType(typeof(ShowPath))).gameObject;
			showPathObject.active = false;
			
			((Ball)coll.transform.GetComponent(typeof(Ball))).StartCoroutine(((Ball)coll.transform.GetComponent(typeof(Ball))).Talk(0.1f));
			
			// Move camera
			for (var cameraMoveCount = 0; cameraMoveCount < 50; cameraMoveCount++)
			{
				// Fifty steps of 0.2 move the camera 10 units along +z over about one second (50 ×
				// 0.02 s); the loop at the end reverses this exactly.
				var zPos = Camera.main.transform.position.z + 0.2f;
				
				var cameraEndPosition = Camera.main.transform.position;
				cameraEndPosition.z = zPos;
				
				Camera.main.transform.position = cameraEndPosition;
				
				yield return new WaitForSeconds(0.02f);
			}
			
			((Ball)coll.transform.GetComponent(typeof(Ball))).StartCoroutine(((Ball)coll.transform.GetComponent(typeof(Ball))).Talk(3));
			
				// Values 0, 1 and 2 pick a text set; any other value skips the dialogue and goes
				// straight to moving the camera back.
				switch (GameManager.singleton.language)
					{
					case 0:
						((Ball)coll.transform.GetComponent(typeof(Ball))).Say("Hello Friend!", 3);
						
						// 100 waits of 0.02 s give the greeting about 2 seconds; after Return is
						// held, the remaining iterations finish in the same frame.
						for (var j = 0; j < 100; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.02f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						
						// Link the bubble
						chatPartner.animation.Play("talk");
						
						// The bubble starts at x = 10000, gets bubbleHook and a timeToLive of 12,
						// and is reused for every text page below.
						var bubbleObject1 = (GameObject)Instantiate(bubble);
						var bubblePosition1 = bubbleObject1.transform.position;
						bubblePosition1.x = 10000;
						bubbleObject1.transform.position = bubblePosition1;
						((Bubble)bubbleObject1.GetComponent(typeof(Bubble))).hookObject = bubbleHook;
						((Bubble)bubbleObject1.GetComponent(typeof(Bubble))).timeToLive = 12;
						((Bubble)bubbleObject1.GetComponent(typeof(Bubble))).SetText("I've been seeking\ncover in this\ncave.");
						
						// Each page stays for 40 × 0.06 s, about 2.4 s, so four pages take about
						// 9.6 s unless skipping is on.
						for (var j = 0; j < 40; j++){
							if (skipTalk == false){
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return")){
								skipTalk = true;
							}
						}
						((Bubble)bubbleObject1.GetComponent(typeof(Bubble))).SetText("Space aliens came\nand took my\nfriends.");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						((Bubble)bubbleObject1.GetComponent(typeof(Bubble))).SetText("If you want to be\nsave, best head\ninto the cave.");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						((Bubble)bubbleObject1.GetComponent(typeof(Bubble))).SetText("Touch the big crystal\nto open the gate\nof the same color.");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						break;
					// Same sequence as case 0 with German text and its own bubble variable.
					case 1:
						((Ball)coll.transform.GetComponent(typeof(Ball))).Say("Hallo Freund!", 3);
						
						for (var j = 0; j < 100; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.02f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						
						// Link the bubble
						chatPartner.animation.Play("talk");
						
						var bubbleObject2 = (GameObject)Instantiate(bubble);
						var bubblePosition2 = bubbleObject2.transform.position;
						bubblePosition2.x = 10000;
						bubbleObject2.transform.position = bubblePosition2;
						((Bubble)bubbleObject2.GetComponent(typeof(Bubble))).hookObject = bubbleHook;
						((Bubble)bubbleObject2.GetComponent(typeof(Bubble))).timeToLive = 12;
						((Bubble)bubbleObject2.GetComponent(typeof(Bubble))).SetText("Ein Ufo hat meine Freunde entführt.");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						((Bubble)bubbleObject2.GetComponent(typeof(Bubble))).SetText("Ich hab mich in die Minen geflüchtet.");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						((Bubble)bubbleObject2.GetComponent(typeof(Bubble))).SetText("Hier unten bist du vor dem Ufo sicher.");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						((Bubble)bubbleObject2.GetComponent(typeof(Bubble))).SetText("Um die Schranke zu öffnen, musst du den passenden Riesenkristall berühren.");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						break;
					// Same sequence again with French text.
					case 2:
						((Ball)coll.transform.GetComponent(typeof(Ball))).Say("Bonjour! ", 3);
						
						for (var j = 0; j < 100; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.02f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						
						// Link the bubble
						chatPartner.animation.Play("talk");
						
						var bubbleObject3 = (GameObject)Instantiate(bubble);
						var bubblePosition3 = bubbleObject3.transform.position;
						bubblePosition3.x = 10000;
						bubbleObject3.transform.position = bubblePosition3;
						((Bubble)bubbleObject3.GetComponent(typeof(Bubble))).hookObject = bubbleHook;
						((Bubble)bubbleObject3.GetComponent(typeof(Bubble))).timeToLive = 12;
						((Bubble)bubbleObject3.GetComponent(typeof(Bubble))).SetText("Un OVNI a kidnappé mes copains.");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						((Bubble)bubbleObject3.GetComponent(typeof(Bubble))).SetText("Je me suis sauvé dans les mines, là-bas je suis sur de l'OVNI.");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						((Bubble)bubbleObject3.GetComponent(typeof(Bubble))).SetText("Si tu es dans les mines, fais attention, car il y a des cristaux méchants.");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						((Bubble)bubbleObject3.GetComponent(typeof(Bubble))).SetText("Pour passer la barrière, tu dois toucher le cristal géant en-dessous de nous, et elle s'ouvrira");
						
						for (var j = 0; j < 40; j++)
						{
							if (skipTalk == false)
							{
								yield return new WaitForSeconds(0.06f);
							}
							
							if (Input.GetKey("return"))
							{
								skipTalk = true;
							}
						}
						break;
					}

			// Moves the camera back by the same 10 units over 50 steps; this runs even when the
			// talk was skipped.
			for (var i = 0; i < 50; i++)
			{
				// Move camera
				var zPos = Camera.main.transform.position.z - 0.2f;
				
				var cameraEndPosition = Camera.main.transform.position;
				cameraEndPosition.z = zPos;
				
				Camera.main.transform.position = cameraEndPosition;
				
				yield return new WaitForSeconds(0.02f);
			}
			
			// reactivate stuff
			showPathObject.active = true;
			
			// If the language matched no case, the talk animation was never started and this has
			// nothing to stop.
			chatPartner.animation.Stop();
			
			// Without turning kinematic off, the ball would stay frozen at chatPos after the scene
			// ends.
			coll.rigidbody.isKinematic = false;
			((Ball)coll.transform.GetComponent(typeof(Ball))).character.animation.wrapMode = WrapMode.Once;
			((Ball)coll.transform.GetComponent(typeof(Ball))).Jump();
		}
	}

	public void Main ()
	{
	}
}
