/*
 * Loads the scene at build index 1 as soon as this object starts.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class LoadScreen : MonoBehaviour
{
    public virtual void Start()
    {
        Application.LoadLevel(1);
    }

    public virtual void Main()
    {
    }
}
