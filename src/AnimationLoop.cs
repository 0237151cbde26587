/*
 * Restarts the object's animation and audio every loopTime seconds for as long as the object
 * lives, beginning on its first frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class AnimationLoop : MonoBehaviour
{
    public float loopTime = 3f;
    public System.Collections.IEnumerator Start()
    {
        while (true)
        {
            if (this.animation)
            {
                this.animation.Play();
            }
            if (this.audio)
            {
                this.audio.Play();
            }
            yield return new UnityEngine.WaitForSeconds(this.loopTime);
        }
    }
}
