/*
 * Tor is a gate opened by Activate, which TorSwitch starts when hit. While the gate is open its
 * collider is a trigger. A Ball that enters is parked ten units along the gate's up axis and
 * frozen, and a goal gate starts GameManager's FinishLevel. On closing, a held ball is thrown out
 * and the collider turns solid again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Tor : MonoBehaviour
{
    public bool goal;
    public int delay;
    private object capturedBall;
    private bool activated;

    public Tor()
    {
        goal = false;
        delay = 4;
        activated = false;
    }

    public void OnTriggerEnter(object coll)
    {
        // The gate holds at most one ball; further entries are ignored until Activate releases it.
        if (capturedBall as UnityEngine.Object)
        {
            return;
        }

        Component ball = (Component)coll;
        if (!ball.GetComponent(typeof(Ball)))
        {
            return;
        }

        ball.transform.position = transform.position + transform.up * 10;
        ball.transform.rotation = Quaternion.Euler(0, 90, 0);
        ball.rigidbody.velocity = Vector3.zero;
        ball.rigidbody.isKinematic = true;
        capturedBall = coll;
        if (goal)
        {
            GameManager.singleton.StartCoroutine(GameManager.singleton.FinishLevel());
        }
    }

    public IEnumerator Activate()
    {
        if (activated)
        {
            yield break;
        }

        activated = true;
        collider.isTrigger = true;
        animation.Play("open");
        yield return new WaitForSeconds(delay);
        animation.Play("close");
        yield return new WaitForSeconds(0.2f);
        if (!(capturedBall as UnityEngine.Object))
        {
            collider.isTrigger = false;
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            GameManager.singleton.stickyPaddle = false;
            ((Component)capturedBall).rigidbody.isKinematic = false;
            ((Component)capturedBall).rigidbody.velocity = (transform.up - 0.5f * transform.right) * 20;
            capturedBall = null;
        }

        yield return new WaitForSeconds(0.2f);
        collider.isTrigger = false;
        activated = false;
    }

    public void Main()
    {
    }
}

[System.Serializable]
public class TorSwitch : MonoBehaviour
{
    public Tor tor;

    public TorSwitch()
    {
    }

    public void OnCollisionEnter()
    {
        // Starting the coroutine on tor makes it run on the gate, not the switch; repeat hits
        // while it runs return at once.
        tor.StartCoroutine(tor.Activate());
        if (audio)
        {
            audio.Play();
        }
    }

    public void Main()
    {
    }
}
