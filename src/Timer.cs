/*
 * While playing and loaded, shows the time since startTime as minutes:seconds, for example 125
 * seconds as "2:05"; otherwise the text is empty.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class Timer : UnityEngine.MonoBehaviour {
	public Timer() {
	}
	public void Update() {
		if (GameManager.singleton.isPlaying && (GameManager.singleton.isLoaded)) {
			float time = UnityEngine.Time.time - GameManager.singleton.startTime;
			// Time.time is divided by timeScale, so at timeScale 0.5, 10 seconds show as 20.
			time = time / UnityEngine.Time.timeScale;
			float m = UnityEngine.Mathf.Floor(time / 60);
			guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition((object)m, ":"), UnityEngine.Mathf.Floor(UnityEngine.Mathf.Floor(time) % 60).ToString("00"));
		}
		else {
			guiText.text = System.String.Empty;
		}
	}
}
