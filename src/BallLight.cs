/*
 * Pulses the attached light's range and intensity with a slow swell and a fast flicker, and fades
 * it out or in as disabled changes.
 */
using System;
using UnityEngine;

[Serializable]
public class BallLight : MonoBehaviour
{
    public int @base;
    public bool disabled;
    private float fade;

    public BallLight()
    {
        this.@base = 13;
        this.disabled = false;
        this.fade = 1.0F;
    }

    public virtual void Awake()
    {
        // Starts at the end state, so the light doesn't fade on load.
        this.fade = this.disabled ? 0.0F : 1.0F;
    }

    public virtual void Update()
    {
        float strobe = 0.7f * (UnityEngine.Mathf.Sin(UnityEngine.Time.time * 16) * UnityEngine.Mathf.Sin(UnityEngine.Time.time * 7.2f));
        // With base 13, the range swings between about 7.8 and 18.2.
        this.light.range = this.@base + 5 * UnityEngine.Mathf.Sin(UnityEngine.Time.time) + 0.3f * strobe;
        this.light.intensity = (3 + 0.7f * strobe) * this.fade;
        // The fade moves 0.5 per second, so a full fade takes two seconds.
        this.fade += (this.disabled ? -1 : 1) * UnityEngine.Time.deltaTime * 0.5f;
        this.fade = UnityEngine.Mathf.Clamp01(this.fade);
    }

    public virtual void Main()
    {
    }
}
