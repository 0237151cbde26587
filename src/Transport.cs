/*
 * Moves whatever enters its trigger to target after a two-second hold, with animation, sound and
 * particle bursts at both ends. A goal transport starts FinishLevel instead and leaves working
 * set, so it accepts nothing further.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Transport : MonoBehaviour
{
    public Vector3 target;
    public ParticleEmitter targetParticles;
    public bool goal;
    private bool working;

    public Transport()
    {
        goal = false;
        working = false;
    }

    public IEnumerator OnTriggerEnter(Collider coll)
    {
        if (working)
        {
            yield break;
        }

        // Any collider entering during the run, about two and a half seconds, is ignored.
        working = true;
        if (animation)
        {
            animation.Play();
        }

        if (audio)
        {
            audio.Play();
        }

        if (particleEmitter)
        {
            particleEmitter.minEmission = 600;
            particleEmitter.maxEmission = 600;
        }

        if (targetParticles)
        {
            targetParticles.minEmission = 600;
            targetParticles.maxEmission = 600;
        }

        Vector3 position = coll.transform.position;
        // Only x is lined up with the transport; the entering object's y and z stay as they were.
        position.x = transform.position.x;
        coll.transform.position = position;
        if (coll.rigidbody)
        {
            coll.rigidbody.velocity = Vector3.zero;
            coll.rigidbody.isKinematic = true;
        }

        yield return new WaitForSeconds(2);
        if (goal)
        {
            GameManager.singleton.StartCoroutine(GameManager.singleton.FinishLevel());
            yield break;
        }
        else
        {
            coll.transform.position = target;
            if (coll.rigidbody)
            {
                coll.rigidbody.isKinematic = false;
            }

            // Its own emitter drops to a low rate of 10, while targetParticles stays at 600 for
            // half a second more before it is switched off.
            if (particleEmitter)
            {
                particleEmitter.minEmission = 10;
                particleEmitter.maxEmission = 10;
            }

            yield return new WaitForSeconds(0.5f);
        }

        if (targetParticles)
        {
            targetParticles.minEmission = 0;
            targetParticles.maxEmission = 0;
        }

        working = false;
    }

    public void Main()
    {
    }
}
