/*
 * Each frame while playing, puts this object at the ball's position with the main camera's
 * rotation. The ball is looked up lazily.
 */
using System;

[System.Serializable]
public class Listener : UnityEngine.MonoBehaviour {
	private UnityEngine.Transform ball;
	
	public void Update() {
		if (!GameManager.singleton.isPlaying) {
			return;
		}
		
		if (ball == null) {
			object ballScript = UnityEngine.Object.FindObjectOfType(typeof(Ball));
			if (ballScript != null) {
				ball = ((UnityEngine.Component)ballScript).transform;
			}
		}	
		if (!ball) {
			return;
		}

        this.transform.position = ball.position;
        this.transform.rotation = UnityEngine.Camera.main.transform.rotation;
	}
}
