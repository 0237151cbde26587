/*
 * Flattens the emitter's particles onto the z = 0 plane each frame by copying the array, zeroing z
 * and writing it back.
 */
using UnityEngine;
using System;  


[Serializable]
public class AlignParticles : MonoBehaviour {
	
	public void Update () {
		Particle[] particles = particleEmitter.particles;
    	for (int i=0;i < particles.Length;i++) {
        	Vector3 position = particles[i].position;
        	position.z = 0;
        	particles[i].position = position;
    	}
    		particleEmitter.particles = particles;
	}

	public void Main () {}
}
