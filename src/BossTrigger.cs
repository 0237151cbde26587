/*
 * Runs a one-time scripted boss fight when something enters this trigger. It strips mesh colliders
 * from the boss visuals, freezes the entering ball, pans the camera, shows localized dialogue and
 * opens the boss. It then steps through three stages, each looping until its flags in the static
 * stage1 array are all true, after which that stage's parts explode and are destroyed. BossRotate
 * is the shared rotation step for every stage, and the sequence ends by starting FinishLevel on
 * the GameManager singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BossTrigger: MonoBehaviour{

	public GameObject boss;
	public GameObject bossring;
	public GameObject bossgear;
	public Transform bosspos;

	public GameObject explosion;
	public GameObject weapon1, weapon2, weapon3;
	public GameObject stage1A, stage1B, stage1C, stage2A, stage2B, stage3, lvl;
	public GameObject bubble, bubbleHook;
	public GameObject vilian;
	public GameObject ringCollider;

	public AudioClip soundWeaponOpen, soundStart, soundWeapon1, soundExplosion, assemble;

	/// <summary>
	/// Set on first entry so later trigger contacts never restart the sequence.
	/// </summary>
	private bool activated = false;
	/// <summary>
	/// Completion flags: indexes 0 to 2 end stage one, 3 and 4 end stage two, and 5 ends stage
	/// three. Being static, the array is shared by every instance.
	/// </summary>
	public static bool[] stage1;

	public void Start(){
		// Start allocates a new all-false array, so any BossTrigger starting later resets the
		// flags for all of them.
		stage1 = new bool[6];
		stage1[0] = false;
		stage1[1] = false;
		stage1[2] = false;
		stage1[3] = false;
		stage1[4] = false;
		stage1[5] = false;
	}


	/// <summary>
	/// Turns the boss, gear, surviving stage parts, weapon2 and the ring collider about the ring
	/// collider's position on the z axis, at av degrees per second for about t seconds. With t 0.1,
	/// av 90 and fixedDeltaTime 0.02, that is about five steps of 1.8 degrees.
	/// </summary>
	public IEnumerator BossRotate(float t, float av){
		// The boss audio is audible only while it rotates and is muted again at the end.
		boss.audio.volume = 1;
		bossgear.animation.Play("gear");
		for(int i=0; i<t/Time.fixedDeltaTime; i++){
			boss.transform.RotateAround(ringCollider.transform.position, Vector3.forward, av*Time.fixedDeltaTime);
			bossgear.transform.RotateAround(ringCollider.transform.position, Vector3.forward, av*Time.fixedDeltaTime);
			// Null checks let rotation continue after a stage's parts have been destroyed.
			if(stage1A) stage1A.transform.RotateAround(ringCollider.transform.position, Vector3.forward, av*Time.fixedDeltaTime);
	    	if(stage1B) stage1B.transform.RotateAround(ringCollider.transform.position, Vector3.forward, av*Time.fixedDeltaTime);
			if(stage1C) stage1C.transform.RotateAround(ringCollider.transform.position, Vector3.forward, av*Time.fixedDeltaTime);
			if(stage2A) stage2A.transform.RotateAround(ringCollider.transform.position, Vector3.forward, av*Time.fixedDeltaTime);
			if(stage2B) stage2B.transform.RotateAround(ringCollider.transform.position, Vector3.forward, av*Time.fixedDeltaTime);
			if(stage3) stage3.transform.RotateAround(ringCollider.transform.position, Vector3.forward, av*Time.fixedDeltaTime);
			if(weapon2) weapon2.transform.RotateAround(ringCollider.transform.position, Vector3.forward, av*Time.fixedDeltaTime);
			// The pivot turns last and about its own position, so the pivot point stays put and
			// the earlier rotations in this step are not affected.
			ringCollider.transform.RotateAround(ringCollider.transform.position, Vector3.forward, av*Time.fixedDeltaTime);
			yield return new WaitForSeconds(Time.fixedDeltaTime);
		}
		bossgear.animation.Stop();
		boss.audio.volume = 0;
		yield break;
	}

	/// <summary>
	/// Returning IEnumerator makes the trigger callback run as a coroutine, so the whole fight
	/// lives in this one method.
	/// </summary>
	public IEnumerator OnTriggerEnter(object coll){
		if(!activated){
			activated = true;
			// The entering collider is treated as the ball, and it must carry a Rigidbody and a
			// Ball component.
			Component ballCollider = (Component)coll;
			//remove mesh colliders from boss visual mesh
			foreach(MeshCollider meshCollider in boss.GetComponentsInChildren(typeof(MeshCollider))){
				Destroy(meshCollider);
			}
			//for boss ring mesh
			foreach(MeshCollider meshCollider in bossring.GetComponentsInChildren(typeof(MeshCollider))){
				Destroy(meshCollider);
			}
			//for boss gear mesh
			foreach(MeshCollider meshCollider in bossgear.GetComponentsInChildren(typeof(MeshCollider))){
				Destroy(meshCollider);
			}

			AudioSource.PlayClipAtPoint(soundStart, ringCollider.transform.position);
			Camera.main.audio.enabled = true;
			((BallFollow)Camera.main.GetComponent(typeof(BallFollow))).Start();
			// The ball is snapped to the trigger, zeroed and made kinematic to hold it through the
			// cutscene, then released when the fight starts.
			ballCollider.transform.position = transform.position;
			ballCollider.transform.rotation = Quaternion.Euler(0,90,0);
			ballCollider.rigidbody.velocity = Vector3.zero;
			ballCollider.rigidbody.isKinematic = true;

			// The path display is hidden during the cutscene and restored afterwards, if it
			// exists.
			GameObject path = GameObject.Find("ShowPath");
			if(path){
				path.active = false;
			}
			// Fifty steps of 0.2 pull the camera back 10 units over about a second; the loop after
			// the opening animation reverses it.
			for(int i=0; i<50; i++){
				Camera.main.transform.position = Camera.main.transform.position - new Vector3(0,0,0.2f);
				yield return new WaitForSeconds(0.02f);
			}

			((Ball)ballCollider.transform.GetComponent(typeof(Ball))).StartCoroutine(((Ball)ballCollider.transform.GetComponent(typeof(Ball))).Talk(3));
			// Languages 0, 1 and 2 each get a line, and any other value shows no text.
			switch(GameManager.singleton.language){
			case 0:
				((Ball)ballCollider.transform.GetComponent(typeof(Ball))).Say("Finally, we've met.",3);
				break;
			case 1:
				((Ball)ballCollider.transform.GetComponent(typeof(Ball))).Say("Endlich treffen wir uns.",3);
				break;
			case 2:
				((Ball)ballCollider.transform.GetComponent(typeof(Ball))).Say("Enfin on se rencontre.",3);
				break;
			}

			yield return new WaitForSeconds(3);

			
			vilian.animation.Play("idle");
			GameObject bubl = (GameObject)Object.Instantiate(bubble);
			Vector3 bublPos = bubl.transform.position;
			bublPos.x = 10000;
			bubl.transform.position = bublPos;
			((Bubble)bubl.GetComponent(typeof(Bubble))).hookObject = bubbleHook;
			((Bubble)bubl.GetComponent(typeof(Bubble))).timeToLive = 3f;
			switch(GameManager.singleton.language){
			case 0:
				((Bubble)bubl.GetComponent(typeof(Bubble))).SetText("You will perish and die!");
				break;
			case 1:
				((Bubble)bubl.GetComponent(typeof(Bubble))).SetText("Du wirst untergehen und sterben.");
				break;
			case 2:
				((Bubble)bubl.GetComponent(typeof(Bubble))).SetText("Tu vas périr et mourir.");
				break;
			}
			
		    yield return new WaitForSeconds(3);
			
			vilian.animation.wrapMode = WrapMode.Once;
			vilian.animation.Play("move");
			
			AudioSource.PlayClipAtPoint(assemble, ballCollider.transform.position);
			boss.animation.Play("weaopn1open");
			bossring.animation.Play("open");
			bossgear.animation.Play("open");

			stage1A.animation.Play("weaopn1open");
			stage1B.animation.Play("weaopn1open");
			stage1C.animation.Play("weaopn1open");
			stage2A.animation.Play("weaopn1open");
			stage2B.animation.Play("weaopn1open");
			stage3.animation.Play("weaopn1open");

			// Waiting one second less than the open animation lets the camera move back in during
			// its last second.
			yield return new WaitForSeconds(boss.animation["weaopn1open"].length-1);

			for(int i=0; i<50; i++){
				Camera.main.transform.position = Camera.main.transform.position + new Vector3(0,0,0.2f);
				yield return new WaitForSeconds(0.02f);
			}
			if(path){
				path.active = true;
			}
			Destroy(vilian);
			
			ringCollider.SetActiveRecursively(true);
			bossgear.animation.wrapMode = WrapMode.Loop;
			ballCollider.rigidbody.isKinematic = false;
			((Ball)ballCollider.transform.GetComponent(typeof(Ball))).Jump();
			Destroy(lvl);

			//begin boss
			//for stage 1
			while(!(stage1[0] && stage1[1] && stage1[2])){
				//activate guns
				AudioSource.PlayClipAtPoint(soundWeapon1, ballCollider.transform.position);
				boss.animation.Play("fire1");
				for(int i=0; i<25 && !(stage1[0] && stage1[1] && stage1[2]); i++){
					yield return new WaitForSeconds(0.1f);
				}
				// ram falls between 1 and 3, giving 10 to 30 rotation slices. For example, ram 2
				// gives 20 slices of 0.1 seconds at 90 degrees per second, about 180 degrees.
				float ram = 1+Random.value*2;
				for(int i=0; i<10*ram && !(stage1[0] && stage1[1] && stage1[2]); i++){
					yield return StartCoroutine(BossRotate(0.1f,90));
				}
			}

			//explode weapon1 and stage1a-c
			AudioSource.PlayClipAtPoint(soundExplosion, ballCollider.transform.position);
			// The 1.5-second delay lets the explosion show before the weapon and stage-one parts
			// vanish.
			Instantiate(explosion, bosspos.position, weapon1.transform.rotation);
			yield return new WaitForSeconds(1.5f);
			Destroy(weapon1);
			Destroy(stage1A);
			Destroy(stage1B);
			Destroy(stage1C);
			yield return new WaitForSeconds(1.5f);

			//begin stage2
			AudioSource.PlayClipAtPoint(soundWeaponOpen, ballCollider.transform.position);
			// Stage two reverses the order of stage one, rotating first and then pausing.
			weapon2.SetActiveRecursively(true);
			weapon2.animation.Play();
			boss.animation.Play("open2");
			stage2A.animation.Play("open2");
			stage2B.animation.Play("open2");
			stage3.animation.Play("open2");
			while(!(stage1[3] && stage1[4])){
				boss.animation.Play("fire2");
				float ram = 1+Random.value*2;
				for(int i=0; i<10*ram && !(stage1[3] && stage1[4]); i++){
					yield return StartCoroutine(BossRotate(0.1f,90));
				}
				for(int i=0; i<25 && !(stage1[3] && stage1[4]); i++){
					yield return new WaitForSeconds(0.1f);
				}
			}
			AudioSource.PlayClipAtPoint(soundExplosion, ballCollider.transform.position);
			Instantiate(explosion, bosspos.position, weapon2.transform.rotation);
			
			yield return new WaitForSeconds(1.5f);
			Destroy(weapon2);
			Destroy(stage2A);
			Destroy(stage2B);
			yield return new WaitForSeconds(1.5f);

			//begin stage3
			AudioSource.PlayClipAtPoint(soundWeaponOpen, ballCollider.transform.position);
			boss.animation.Play("open3");
			stage3.animation.Play("open3");
			// The 3.5-second wait lets the opening play before weapon3's children are switched on.
			yield return new WaitForSeconds(3.5f);

			foreach(Transform child in weapon3.transform){
				child.gameObject.SetActiveRecursively(true);
			}

			// Stage three has no fire animation, only rotation and pauses.
			while(!stage1[5]){
				float ram = 1+Random.value*2;
				for(int i=0; i<10*ram && !stage1[5]; i++){
					yield return StartCoroutine(BossRotate(0.1f,90));
				}
				for(int i=0; i<25 && !stage1[5]; i++){
					yield return new WaitForSeconds(0.1f);
				}
			}
			
			AudioSource.PlayClipAtPoint(soundExplosion, ballCollider.transform.position);
			Instantiate(explosion, bosspos.position, weapon3.transform.rotation);
			yield return new WaitForSeconds(1.5f);
			Destroy(weapon3);
			Destroy(stage3);
			
			//explode boss body
			AudioSource.PlayClipAtPoint(soundExplosion, ballCollider.transform.position);
			Instantiate(explosion, bosspos.position, bossgear.transform.rotation);
			// The point is copied before bossgear is destroyed, so all three final explosions
			// share it.
			Vector3 bossgearExp = bosspos.position;
			yield return new WaitForSeconds(1.5f);
			Destroy(bossgear);
			bossring.animation.Stop();
			AudioSource.PlayClipAtPoint(soundExplosion, ballCollider.transform.position);
			Instantiate(explosion, bossgearExp, boss.transform.rotation);
			yield return new WaitForSeconds(0.5f);
			Instantiate(explosion, bossgearExp, boss.transform.rotation);
			yield return new WaitForSeconds(0.5f);
			Instantiate(explosion, bossgearExp, boss.transform.rotation);
			Destroy(boss);
			yield return new WaitForSeconds(1.5f);
			// FinishLevel is started on the GameManager rather than on this component.
			GameManager.singleton.StartCoroutine(GameManager.singleton.FinishLevel());
		}
	}
}
