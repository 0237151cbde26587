/*
 * Holds two trigger-driven behaviours. CapturedFriend runs a one-shot timed sequence started by
 * DoActivateTrigger. It plays a sound, shows a speech bubble, bursts particles and removes its
 * skinned meshes, then destroys itself about eight seconds later. ColliderActivate switches its
 * child objects on when a collider carrying a Ball component enters its trigger, and off when one
 * leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CapturedFriend : MonoBehaviour
{
    /// <summary>
    /// Set at the very start of TriggerFunc, so later DoActivateTrigger calls cannot start a second
    /// sequence.
    /// </summary>
    public bool activated;
    public GameObject bubble;

    public CapturedFriend()
    {
        activated = false;
    }

    public IEnumerator TriggerFunc()
    {
        activated = true;
        if (audio)
        {
            audio.Play();
        }

        yield return new WaitForSeconds(2);
        // The spawned copy is moved to x 10000, then its Bubble gets this object as hookObject, a
        // two-second lifetime and its text.
        GameObject instance = (GameObject)UnityEngine.Object.Instantiate(bubble);
        Vector3 position = instance.transform.position;
        position.x = 10000;
        instance.transform.position = position;
        ((Bubble)instance.GetComponent(typeof(Bubble))).hookObject = gameObject;
        ((Bubble)instance.GetComponent(typeof(Bubble))).timeToLive = 2f;
        ((Bubble)instance.GetComponent(typeof(Bubble))).SetText("Thank you!");
        yield return new WaitForSeconds(2);
        ((ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter))).minEmission = 100;
        ((ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter))).maxEmission = 100;
        yield return new WaitForSeconds(2);
        // Removing the skinned mesh renderers hides the figure, while the object itself lives two
        // more seconds before Destroy.
        foreach (Component smr in GetComponentsInChildren(typeof(SkinnedMeshRenderer)))
            UnityEngine.Object.Destroy(smr);
        ((ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter))).minEmission = 0;
        ((ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter))).maxEmission = 0;
        yield return new WaitForSeconds(2);
        UnityEngine.Object.Destroy(gameObject);
    }

    public void DoActivateTrigger()
    {
        if (!activated)
        {
            StartCoroutine(TriggerFunc());
        }
    }

    public void Main()
    {
    }
}

[System.Serializable]
public class ColliderActivate : MonoBehaviour
{
    public bool on;

    public ColliderActivate()
    {
        on = false;
    }

    public void OnTriggerEnter(object other)
    {
        if (((Component)other).GetComponent(typeof(Ball)) != null)
        {
            // on becomes true only inside this loop, so with no children it stays false and
            // OnTriggerStay repeats this check on every stay callback.
            foreach (Transform child in transform)
            {
                child.gameObject.SetActiveRecursively(true);
                on = true;
            }
        }
    }

    public void OnTriggerStay(object other)
    {
        if (!on)
        {
            OnTriggerEnter(other);
        }
    }

    public void OnTriggerExit(object other)
    {
        if (((Component)other).GetComponent(typeof(Ball)) != null)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActiveRecursively(false);
                on = false;
            }
        }
    }

    public void Main()
    {
    }
}
