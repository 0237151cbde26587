/*
 * Runs as a coroutine when a Ball enters: it freezes the ball, then after two seconds starts the
 * animation, sound and particles, ramps up emission and ball spin, has GameManager kill the ball,
 * and ends with a particle burst and a reset.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class Mixer : UnityEngine.MonoBehaviour
{
	public virtual IEnumerator OnTriggerEnter(Collider coll)
	{
		// Anything without a Ball component ends the coroutine here.
		if (RuntimeServices.EqualityOperator(coll.GetComponent(typeof(Ball)),null))
		{
			yield break;
		}
		UnityRuntimeServices.Invoke(coll.GetComponent(typeof(Ball)),"Say",new object[]{"Will it blend?\nThat is the\nquestion.",2},typeof(MonoBehaviour));
		RuntimeServices.SetProperty(coll.GetComponent(typeof(Ball)),"enabled",false);
		coll.transform.rotation = Quaternion.Euler(0,90,0);
		coll.rigidbody.velocity = Vector3.zero;
		// Kinematic keeps physics from moving the ball while the loop below spins it in place.
		coll.rigidbody.isKinematic = true;
		yield return new WaitForSeconds(2);
		transform.parent.Find("pCylinder295").gameObject.active = true;
		transform.parent.Find("pCylinder296").gameObject.active = true;
		transform.parent.parent.animation.Play();
		transform.audio.Play();
		int i = 0;
		// There are 126 steps, each waiting at least 0.02 s, so about 2.5 s in all; emission
		// climbs from 0 to 125, and at i=125 the spin is Time.deltaTime*3600 degrees per frame.
		while (i <= 125)
		{
			transform.particleEmitter.minEmission = i;
			transform.particleEmitter.maxEmission = i;
			yield return new WaitForSeconds(0.02f);
			coll.transform.Rotate(0,Time.deltaTime*360*10*(i/125f),0);
			i++;
		}
		GameManager.singleton.StartCoroutine(GameManager.singleton.KillBall("Yes, it blends!"));
		transform.particleEmitter.minEmission = 400;
		transform.particleEmitter.maxEmission = 400;
		yield return new WaitForSeconds(0.5f);
		transform.particleEmitter.minEmission = 0;
		transform.particleEmitter.maxEmission = 0;
		yield return new WaitForSeconds(1f);
		transform.parent.parent.animation.Stop();
		transform.parent.Find("pCylinder295").gameObject.active = false;
		transform.parent.Find("pCylinder296").gameObject.active = false;
	}
}
