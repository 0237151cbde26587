/*
 * Collects a pickup when the ball touches it: the game manager is told the pickup type, a sound
 * plays, and the pickup then flies off under a constant force and is destroyed, hides and
 * respawns, or is destroyed at once. Start keeps the idle force and flare off and checks once a
 * second so the child animation plays only while the ball is near. The static coin fields are
 * shared by all pickups, so a pitch streak carries from one coin to the next.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class Pickup : MonoBehaviour
{
    public PickupType pickupType = PickupType.Live;
    public int respawnDelay = 0;
    /// <summary>
    /// Set only on the fly-off path, so touches during the five second flight are ignored.
    /// </summary>
    private bool blocked = false;
    /// <summary>
    /// When set, the parent's force, collider and object are used instead of this one's.
    /// </summary>
    public bool killParent = false;
    public Animation anim;
    /// <summary>
    /// Level time of the last coin, truncated to whole seconds.
    /// </summary>
    public static int lastCoin = -1;
    public static int numCoins = 0;
    public System.Collections.IEnumerator Start()
    {
        if (this.constantForce)
        {
            this.constantForce.enabled = false;
        }
        if (this.GetComponent<LensFlare>())
        {
            RuntimeServices.SetProperty(this.GetComponent<LensFlare>(), "enabled", false);
        }
        this.anim = this.GetComponentInChildren<Animation>();
        if (!this.anim)
        {
            yield break;
        }
        while (true)
        {
            if (GameManager.singleton)
            {
                GameObject ball = GameManager.singleton.ball;
                if (ball)
                {
                    // Compares squared distance with 40 squared, meaning within 40 units, without
                    // a square root.
                    if ((ball.transform.position - this.transform.position).sqrMagnitude < (40 * 40))
                    {
                        if (this.anim && (!this.anim.isPlaying))
                        {
                            this.anim.Play();
                        }
                    }
                    else
                    {
                        if (this.anim && this.anim.isPlaying)
                        {
                            this.anim.Stop();
                        }
                    }
                }
            }
            yield return new UnityEngine.WaitForSeconds(1);
        }
    }

    public System.Collections.IEnumerator OnTriggerEnter(Collider other)
    {
        if (!this.blocked && other.GetComponent<Ball>() != null)
        {
            object gameManager = UnityEngine.Object.FindObjectOfType(typeof(GameManager));
            UnityRuntimeServices.Invoke(gameManager, "CollectPickup", new object[]{this.pickupType}, typeof(MonoBehaviour));
            if (this.audio)
            {
                if (this.pickupType == PickupType.Coin)
                {
                    float time = UnityEngine.Time.timeSinceLevelLoad;
                    // A coin less than 2 seconds after the stored whole second extends the streak;
                    // otherwise the count resets to zero.
                    if (time - Pickup.lastCoin < 2 && time >= Pickup.lastCoin)
                    {
                        Pickup.numCoins = checked (Pickup.numCoins + 1);
                        // Pitch is 1.05 raised to PingPong(count, 10) + 1, so it climbs and then
                        // falls back: count 3 gives 1.05^4 ≈ 1.22, and count 12 gives PingPong 8
                        // and 1.05^9 ≈ 1.55.
                        this.audio.pitch = UnityEngine.Mathf.Pow(1.05f, UnityEngine.Mathf.PingPong(Pickup.numCoins, 10) + 1);
                    }
                    else
                    {
                        Pickup.numCoins = 0;
                    }
                    Pickup.lastCoin = checked ((int)time);
                }
                this.audio.Play();
            }
            ConstantForce cf = this.constantForce;
            if (this.killParent)
            {
                cf = this.transform.parent.constantForce;
            }
            if (cf)
            {
                this.blocked = true;
                if (this.GetComponent<LensFlare>())
                {
                    RuntimeServices.SetProperty(this.GetComponent<LensFlare>(), "enabled", true);
                }
                cf.enabled = true;
                // Vector3 is a value type, so each component is changed on a copy and written
                // back; the force keeps its x and gets y 30 and z 5.
                Vector3 force = cf.force;
                force.y = 30;
                cf.force = force;
                force = cf.force;
                force.z = 5;
                cf.force = force;
                // Removing the colliders stops further touches while the pickup flies away.
                UnityEngine.Object.Destroy(this.collider);
                if (this.killParent)
                {
                    UnityEngine.Object.Destroy(this.transform.parent.collider);
                }
                if (this.GetComponent<FixZ>())
                {
                    UnityEngine.Object.Destroy(this.GetComponent<FixZ>());
                }
                yield return new UnityEngine.WaitForSeconds(5);
                if (this.killParent)
                {
                    UnityEngine.Object.Destroy(this.transform.parent.gameObject);
                }
                else
                {
                    UnityEngine.Object.Destroy(this.gameObject);
                }
                UnityEngine.Object.Destroy(this);
            }
            else
            {
                if (this.respawnDelay > 0)
                {
                    // Hides the pickup 1000 units up for respawnDelay seconds, then moves it back
                    // down by the same amount.
                    Vector3 position = this.transform.position;
                    position.y = position.y + 1000;
                    this.transform.position = position;
                    yield return new UnityEngine.WaitForSeconds(this.respawnDelay);
                    position = this.transform.position;
                    position.y = position.y - 1000;
                    this.transform.position = position;
                }
                else
                {
                    if (this.killParent)
                    {
                        UnityEngine.Object.Destroy(this.transform.parent.gameObject);
                    }
                    else
                    {
                        UnityEngine.Object.Destroy(this.gameObject);
                    }
                }
            }
        }
    }

    public void OnCollisionEnter(Collision coll)
    {
        // Calling the iterator method alone would only build the enumerator; starting it as a
        // coroutine runs the same collection steps for solid collisions.
        StartCoroutine_Auto(this.OnTriggerEnter(coll.collider));
    }
}
