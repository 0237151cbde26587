/*
 * Plays a one-time cutscene when a Ball enters this trigger. The ball is pinned at chatPos while
 * the camera slides along z, the ball and chatPartner trade lines in the language held by
 * GameManager.singleton, and the skybox tint fades; then a ufo prefab is spawned, the camera pulls
 * back and returns, and the ball is released with a jump. Holding Return sets skipTalk, which
 * drops the remaining waits and skips the guarded dialogue steps, but not the camera moves or the
 * final tint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class SpawnUFO : MonoBehaviour {
	public GameObject ufo;
	public Vector3 ufoPos;
	public Transform chatPos;
	public GameObject chatPartner;
	public GameObject bubble;
	public GameObject bubbleHook;
	private bool activated;
	public SpawnUFO() {
		activated = false;
	}
	public void Awake() {
		// Starts the skybox at a light grey tint, the same colour the fade computes at step 0.
		UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(Camera.main.GetComponent(typeof(Skybox)), "material"), "SetColor", new object[]{"_Tint", new Color(0.8f, 0.8f, 0.8f, 1f)}, typeof(MonoBehaviour));
	}
	public IEnumerator OnTriggerEnter(Collider coll) {
		if (activated) {
			yield break;
		}
		// Only colliders carrying a Ball start the scene; anything else leaves it armed.
		if (RuntimeServices.EqualityOperator(coll.transform.GetComponent(typeof(Ball)), null)) {
			yield break;
		}
		var skipTalk = false;
		// Stays null if dialogue is skipped before chatPartner speaks; later code tests it before
		// touching the bubble.
		object bubble1 = null;
		// ShowPath's object is hidden for the scene and shown again near the end, each time only
		// if it was found.
		var showPath = RuntimeServices.GetProperty(FindObjectOfType(typeof(ShowPath)), "gameObject");
		if (RuntimeServices.ToBool(showPath)) {
			RuntimeServices.SetProperty(showPath, "active", false);
		}
		// Set before the first yield and never cleared, so entering again mid-scene or later
		// returns at once and the scene plays once per instance.
		activated = true;
		coll.transform.position = chatPos.position;
		coll.transform.rotation = Quaternion.Euler(0, 90, 0);
		coll.rigidbody.velocity = Vector3.zero;
		// Kinematic with zero velocity, the ball stays pinned at chatPos, turned 90 degrees about
		// Y, until it is released near the end.
		coll.rigidbody.isKinematic = true;
		UnityRuntimeServices.Invoke(coll.transform.GetComponent(typeof(Ball)), "Talk", new object[]{4}, typeof(MonoBehaviour));
		{
			// 50 steps of +0.3 move the camera 15 units along z in about one second.
			for (int i = 0; i < 50; ++i) {
				var cameraTarget = Camera.main.transform.position;
				cameraTarget.z = Camera.main.transform.position.z + 0.3f;
				Camera.main.transform.position = cameraTarget;
				yield return new WaitForSeconds(0.02f);
			}
		}
		// Language 0, 1 and 2 select English, German and French; any other value shows no text,
		// and every later branch reads the language again and repeats this choice.
		var language = GameManager.singleton.language;
		if (language == 0) {
			UnityRuntimeServices.Invoke(coll.transform.GetComponent(typeof(Ball)), "Say", new object[]{"What a nice day!", 3}, typeof(MonoBehaviour));
		} else if (language == 1) {
			UnityRuntimeServices.Invoke(coll.transform.GetComponent(typeof(Ball)), "Say", new object[]{"Was für ein herrlicher Tag!", 3}, typeof(MonoBehaviour));
		} else if (language == 2) {
			UnityRuntimeServices.Invoke(coll.transform.GetComponent(typeof(Ball)), "Say", new object[]{"Quelle belle journée", 3}, typeof(MonoBehaviour));
		}
		{
			// Each pause is 40 × 0.06 = 2.4 seconds. Once Return is held, skipTalk stays true and
			// the remaining iterations finish without yielding.
			for (int i = 0; i < 40; ++i) {
				if (skipTalk == false) {
					yield return new WaitForSeconds(0.06f);
				}
				if (Input.GetKey("return") == true) {
					skipTalk = true;
				}
			}
		}
		// The bubble exists only if this block runs; since skipTalk never goes back to false, the
		// later skipTalk-guarded SetText calls always find bubble1 set.
		if (skipTalk == false) {
			chatPartner.animation.Play("talk");
			bubble1 = UnityEngine.Object.Instantiate(bubble);
			var bubblePosition = ((GameObject)bubble1).transform.position;
			// The copy is moved to x = 10000 before its Bubble gets hookObject and a 12 second
			// timeToLive.
			bubblePosition.x = 10000;
			((GameObject)bubble1).transform.position = bubblePosition;
			RuntimeServices.SetProperty(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "hookObject", bubbleHook);
			RuntimeServices.SetProperty(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "timeToLive", 12.0f);
			language = GameManager.singleton.language;
			if (language == 0) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Yes. but not for long!"}, typeof(MonoBehaviour));
			} else if (language == 1) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Ja, aber nicht mehr lange!"}, typeof(MonoBehaviour));
			} else if (language == 2) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Oui, mais pas pour longtemps."}, typeof(MonoBehaviour));
			}
			{
				for (int i = 0; i < 40; ++i) {
					if (skipTalk == false) {
						yield return new WaitForSeconds(0.06f);
					}
					if (Input.GetKey("return") == true) {
						skipTalk = true;
					}
				}
			}
		}
		if (skipTalk == false) {
			language = GameManager.singleton.language;
			if (language == 0) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Space aliens are abducting our people!"}, typeof(MonoBehaviour));
			} else if (language == 1) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Aliens entführen unsere Freunde"}, typeof(MonoBehaviour));
			} else if (language == 2) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Des extra-terrestres kidnappent nos amis!"}, typeof(MonoBehaviour));
			}
			{
				for (int i = 0; i < 50; ++i) {
					// Tint at step i: green is 0.4 + 0.4·clamp01(2 − 0.02i) and blue is 0.8·(1 −
					// 0.01i). For i below 50 green stays 0.8 while blue falls, e.g. i = 25 gives
					// (0.8, 0.8, 0.6).
					UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(Camera.main.GetComponent(typeof(Skybox)), "material"), "SetColor", new object[]{"_Tint", new Color(0.8f, 0.4f + 0.4f * Mathf.Clamp01(2 - i * 0.02f), 0.8f * (1 - i * 0.01f), 1f)}, typeof(MonoBehaviour));
					if (skipTalk == false) {
						yield return new WaitForSeconds(0.06f);
					}
					if (Input.GetKey("return") == true) {
						skipTalk = true;
					}
				}
			}
		}
		// Tests the bubble rather than skipTalk, so a bubble shown before the skip still gets this
		// warning line.
		if (RuntimeServices.ToBool(bubble1)) {
			language = GameManager.singleton.language;
			if (language == 0) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"You must seek safety! Escape to the right."}, typeof(MonoBehaviour));
			} else if (language == 1) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Schnell, bringe dich in Sicherheit! Flüchte nach rechts!"}, typeof(MonoBehaviour));
			} else if (language == 2) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Vite - sauve toi à droite"}, typeof(MonoBehaviour));
			}
		}
		{
			// Runs even after a skip, so the tint always ends at step 99, (0.8, 0.408, 0.008);
			// e.g. i = 75 gives green 0.6 and blue 0.2.
			for (int i = 50; i < 100; ++i) {
				UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(Camera.main.GetComponent(typeof(Skybox)), "material"), "SetColor", new object[]{"_Tint", new Color(0.8f, 0.4f + 0.4f * Mathf.Clamp01(2 - i * 0.02f), 0.8f * (1 - i * 0.01f), 1f)}, typeof(MonoBehaviour));
				if (skipTalk == false) {
					yield return new WaitForSeconds(0.06f);
				}
				if (Input.GetKey("return") == true) {
					skipTalk = true;
				}
			}
		}
		if (skipTalk == false) {
			language = GameManager.singleton.language;
			if (language == 0) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Here they come!\nMove Fast!!!"}, typeof(MonoBehaviour));
			} else if (language == 1) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Da kommen Sie! Schnell, beeil Dich! Im Baumstamm bist du sicher!"}, typeof(MonoBehaviour));
			} else if (language == 2) {
				UnityRuntimeServices.Invoke(RuntimeServices.Invoke(bubble1, "GetComponent", new object[]{typeof(Bubble)}), "SetText", new object[]{"Ils arrivent! Grouille! Dans le tronc d'arbre tu es en sécurité."}, typeof(MonoBehaviour));
			}
			{
				for (int i = 0; i < 40; ++i) {
					if (skipTalk == false) {
						yield return new WaitForSeconds(0.06f);
					}
					if (Input.GetKey("return") == true) {
						skipTalk = true;
					}
				}
			}
		}
		// Dialogue ends here: this object's sound stops, the camera's audio source is enabled and
		// BallFollow's Start runs again by name before the ufo appears at ufoPos.
		audio.Stop();
		Camera.main.audio.enabled = true;
		UnityRuntimeServices.Invoke(Camera.main.GetComponent(typeof(BallFollow)), "Start", new object[0], typeof(MonoBehaviour));
		UnityEngine.Object.Instantiate(ufo, ufoPos, Quaternion.Euler(0, 90, 0));
		{
			// The camera pulls back 55 × 3 = 165 units along z, then after the pause moves +100
			// and finally +50; with the opening +15 these offsets sum to zero.
			for (int i = 0; i < 55; ++i) {
				var cameraTarget1 = Camera.main.transform.position;
				cameraTarget1.z = Camera.main.transform.position.z - 3;
				Camera.main.transform.position = cameraTarget1;
				yield return new WaitForSeconds(0.02f);
			}
		}
		// BallFollow is disabled for the half-second pause and the +100 slide, and enabled again
		// before the ball is released.
		var followComponent = Camera.main.GetComponent(typeof(BallFollow));
		RuntimeServices.SetProperty(followComponent, "enabled", false);
		yield return new WaitForSeconds(0.5f);
		{
			for (int i = 0; i < 50; ++i) {
				var cameraTarget2 = Camera.main.transform.position;
				cameraTarget2.z = Camera.main.transform.position.z + 2;
				Camera.main.transform.position = cameraTarget2;
				yield return new WaitForSeconds(0.02f);
			}
		}
		RuntimeServices.SetProperty(followComponent, "enabled", true);
		// Releasing the ball: physics takes over again, Jump is called and ShowPath comes back if
		// it was found.
		coll.rigidbody.isKinematic = false;
		UnityRuntimeServices.Invoke(coll.transform.GetComponent(typeof(Ball)), "Jump", new object[0], typeof(MonoBehaviour));
		if (RuntimeServices.ToBool(showPath)) {
			RuntimeServices.SetProperty(showPath, "active", true);
		}
		{
			for (int i = 0; i < 10; ++i) {
				var cameraTarget3 = Camera.main.transform.position;
				cameraTarget3.z = Camera.main.transform.position.z + 5;
				Camera.main.transform.position = cameraTarget3;
				yield return new WaitForSeconds(0.025f);
			}
		}
		yield break;
	}
	public void Main() {
	}
	
}
