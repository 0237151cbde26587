/*
 * Saeure raises its object along world y by speed units per second, every frame. SaeureActivate
 * enables the first Saeure found when a Ball first enters its trigger. Tentakel runs an open-close
 * animation cycle on its grandparent whenever it is hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Saeure : MonoBehaviour
{
    public float speed;

    public Saeure()
    {
        speed = 1f;
    }

    public void Update()
    {
        Vector3 vector = transform.position;
        // The step is scaled by frame time: with speed 1 at 60 frames a second, each frame adds
        // about 0.0167, one unit per second.
        vector.y += (Time.deltaTime * speed);
        transform.position = vector;
    }

    public void Main()
    {
    }
}

[System.Serializable]
public class SaeureActivate : MonoBehaviour
{
    private bool activated;

    public SaeureActivate()
    {
        activated = false;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (((object)other.GetComponent(typeof(Ball))) != null)
        {
            // Only the first Ball entry counts, because activated is never reset.
            if (activated)
            {
                return;
            }

            activated = true;
            if (audio)
            {
                audio.Play();
            }

            ((Saeure)UnityEngine.Object.FindObjectOfType(typeof(Saeure))).enabled = true;
            ((Ball)other.GetComponent(typeof(Ball))).Say("I'd better hurry!", 3f);
        }
    }

    public void Main()
    {
    }
}

[System.Serializable]
public class Tentakel : MonoBehaviour
{
    private bool blocked;

    public Tentakel()
    {
        blocked = false;
    }

    public void Awake()
    {
        transform.parent.parent.animation["idle"].wrapMode = WrapMode.Loop;
    }

    /// <summary>
    /// While blocked is set, collisions during a running cycle do nothing; it clears only after the
    /// close clip's full length has passed.
    /// </summary>
    public IEnumerator OnCollisionEnter()
    {
        if (blocked)
        {
            yield break;
        }

        blocked = true;
        transform.parent.parent.audio.Play();
        transform.parent.parent.animation.Play("open");
        yield return new WaitForSeconds(3);
        transform.parent.parent.audio.Play();
        transform.parent.parent.animation.Play("close");
        yield return new WaitForSeconds(transform.parent.parent.animation["close"].length);
        transform.parent.parent.animation.Play("idle");
        blocked = false;
    }

    public void Main()
    {
    }
}
