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

        working = true;
        if ((bool)animation)
        {
            animation.Play();
        }

        if ((bool)audio)
        {
            audio.Play();
        }

        if ((bool)particleEmitter)
        {
            particleEmitter.minEmission = 600;
            particleEmitter.maxEmission = 600;
        }

        if ((bool)targetParticles)
        {
            targetParticles.minEmission = 600;
            targetParticles.maxEmission = 600;
        }

        Vector3 position = coll.transform.position;
        position.x = transform.position.x;
        coll.transform.position = position;
        if ((bool)coll.rigidbody)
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
            if ((bool)coll.rigidbody)
            {
                coll.rigidbody.isKinematic = false;
            }

            if ((bool)particleEmitter)
            {
                particleEmitter.minEmission = 10;
                particleEmitter.maxEmission = 10;
            }

            yield return new WaitForSeconds(0.5f);
        }

        if ((bool)targetParticles)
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
