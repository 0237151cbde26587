/*
 * Starts its sound whenever the object sits below soundY and left of soundX in local space, and no
 * sound is already playing.
 */
using UnityEngine;

[System.Serializable]
public class Stomper : MonoBehaviour
{
    public float soundY;
    public float soundX;

    public Stomper()
    {
        soundY = 0f;
        soundX = 0f;
    }

    public void Update()
    {
        if (!audio.isPlaying)
        {
            if (transform.localPosition.y < soundY)
            {
                if (transform.localPosition.x < soundX)
                {
                    audio.Play();
                }
            }
        }
    }

    public void Main()
    {
    }
}
