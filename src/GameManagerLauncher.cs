/*
 * Instantiates the gm prefab on Start, but only while GameManager.singleton is still null.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class GameManagerLauncher : MonoBehaviour {
	public GameObject gm;
	public GameManagerLauncher() {
	}
	public void Start(){
		if (GameManager.singleton == null) {
			Instantiate(gm);
		}
	}
    public void Main(){}
}
