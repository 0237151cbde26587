/*
 * Bursts into a ring of pickups the first time the ball touches it, then removes its children,
 * stops its particles, fades its light and destroys itself. Running as a coroutine spreads this
 * work over several frames.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class SuperCoin : MonoBehaviour
{
    public int numPickups = 10;
    public GameObject pickupPrefab;
    /// <summary>
    /// Set on the first touch so the burst runs only once.
    /// </summary>
    private bool invoked = false;
    public System.Collections.IEnumerator OnTriggerEnter(Collider other)
    {
        if (!this.invoked && other.GetComponent<Ball>() != null)
        {
            this.invoked = true;
            if (this.audio)
            {
                this.audio.Play();
            }
            if (this.particleEmitter)
            {
                this.particleEmitter.emit = true;
            }
            for (int i = 0; i < this.numPickups; i = checked (i + 1))
            {
                Vector3 ray = UnityEngine.Random.onUnitSphere;
                // Point i of numPickups, spaced evenly around a circle in the XY plane: with 10
                // pickups, i = 1 lies at 36 degrees, about (0.59, 0.81, 0).
                ray = new UnityEngine.Vector3(UnityEngine.Mathf.Sin(((2 * UnityEngine.Mathf.PI) * i) / this.numPickups), UnityEngine.Mathf.Cos(((2 * UnityEngine.Mathf.PI) * i) / this.numPickups), 0f);
                object pickup = UnityEngine.Object.Instantiate(this.pickupPrefab, this.transform.position + (ray * 3.2f), UnityEngine.Random.rotation);
                Vector3 v = ray * 10f;
                object body = RuntimeServices.GetProperty(pickup, "rigidbody");
                RuntimeServices.SetProperty(body, "velocity", v);
                // Pickups spawn 0.05 s apart, so ten of them take half a second.
                yield return new UnityEngine.WaitForSeconds(0.05f);
            }
            foreach (Transform child in this.transform)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
            if (this.particleEmitter)
            {
                this.particleEmitter.emit = false;
            }
            for (int i = 0; i < 30; i = checked (i + 1))
            {
                // Intensity steps from 2 down to 2/30 over 30 steps of 0.1 s, about three seconds.
                this.light.intensity = (2 * (1 - (i / 30f)));
                yield return new UnityEngine.WaitForSeconds(0.1f);
            }
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
}
