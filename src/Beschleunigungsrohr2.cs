/*
 * Carries a Ball along this tube's mesh. Trigger entry takes over the ball and disables its Ball
 * script, and each physics step places the ball between the centers of two vertex rings. pos
 * counts rings and grows by v per second. Near the mesh end the ball is released with ejectVelo
 * added and ejectPos offset, and the path display returns.
 */
using UnityEngine;
using System;  

	

[Serializable]
public class Beschleunigungsrohr2 : MonoBehaviour {

	public float v = 5f;
	public int startPos = 29;
	public int ringvertices = 6;
	public bool reverse = false;
	public Vector3 ejectVelo = Vector3.zero;
	public Vector3 ejectPos = Vector3.zero;
	
	private float pos = 0f;
	private bool activated = false;
	private Transform balltrans;
	private Ball ballobj;
	private GameObject pathobj;

	public void OnTriggerEnter(Collider coll) {
		if(!activated && coll.rigidbody.GetComponent(typeof (Ball)) != null){
			pos = startPos;
			if (audio) audio.Play();
			activated = true;
			balltrans = coll.transform;
			ballobj = (Ball)coll.rigidbody.GetComponent(typeof (Ball));
			ballobj.enabled = false;
			pathobj = GameObject.Find("ShowPath");
			if(pathobj) pathobj.active = false;
		}
					
	}
	
	public void FixedUpdate () {
		if(activated){
			Mesh mesh = ((MeshFilter)GetComponent(typeof (MeshFilter))).mesh;
			int maxpos = mesh.vertexCount;
			int curRing = 0;
			curRing = (int)(Mathf.Ceil(pos) * ringvertices);
			if(curRing >= maxpos - ringvertices * 2) {
				if (audio) audio.Stop();
				activated = false;
				ballobj.enabled = true;
				if(pathobj) pathobj.active = true;
				balltrans.rigidbody.velocity = balltrans.rigidbody.velocity + ejectVelo;
				balltrans.position = balltrans.position + ejectPos;
			} else {
				if (reverse) curRing = maxpos - curRing + (startPos - 2) * ringvertices;
				// Rings are read from the end of the vertex array. With 6 vertices per ring and
				// pos 29.4, curRing 180 becomes index maxpos - 181, which is averaged with the
				// five indices below it.
				curRing = maxpos - 1 - curRing;
				Vector3 firstRing = Vector3.zero;
				for (int i = 0; i < ringvertices; i++) firstRing += mesh.vertices[curRing - i];
				firstRing *= 1f/ringvertices;
				Vector3 lastRing = Vector3.zero;
				for (int i = 0; i < ringvertices; i++) if(reverse) lastRing += mesh.vertices[curRing + ringvertices - i];
													   else lastRing += mesh.vertices[curRing - ringvertices - i];
				lastRing *= 1f/ringvertices;			
				// The fractional part of pos blends the two ring centers, so pos 29.4 puts the
				// ball 40% of the way to the next ring.
				float progress = pos - Mathf.Floor(pos);
				Vector3 localPos = firstRing * (1-progress) + lastRing * progress;
				balltrans.rigidbody.velocity = (lastRing - firstRing).normalized * 15;
				pos += Time.deltaTime * v;
				balltrans.position = transform.TransformPoint(localPos);
			}
		}		
	}
	
	public void Main () {}
}
