/*
 * On wake-up, shows the first texture and plays one randomly chosen clip of the attached
 * Animation.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class levelend : UnityEngine.MonoBehaviour
{
    public UnityEngine.Texture[] textures;

    public virtual void Awake()
    {
        // textures needs at least one element.
        this.renderer.material.mainTexture = this.textures[0];
        // Integer Random.Range excludes its maximum, so the index is in 0..count-1; the loop
        // counts states in enumeration order and plays the one at that index.
        int randomIndex = UnityEngine.Random.Range(0, this.animation.GetClipCount());
        int i = 0;
        UnityEngine.AnimationState clipIterator;
        System.Collections.IEnumerator clipEnumerator = UnityRuntimeServices.GetEnumerator(this.animation);
        while (clipEnumerator.MoveNext())
        {
            clipIterator = ((UnityEngine.AnimationState)(Boo.Lang.Runtime.RuntimeServices.Coerce(clipEnumerator.Current, typeof(UnityEngine.AnimationState))));
            if (i == randomIndex)
            {
                this.animation.Play(clipIterator.name);
                UnityRuntimeServices.Update(clipEnumerator, clipIterator);
            }
            i = checked(i + 1);
        }
    }

    public virtual void Main()
    {
    }
}
