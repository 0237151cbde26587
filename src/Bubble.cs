/*
 * The speech bubble: shows its text (the GUIText on its object) at the hook object's place on
 * screen, counts timeToLive down and removes itself once the time has run out or the hook is gone.
 */
using UnityEngine;

[System.Serializable]
public class Bubble : MonoBehaviour
{
	public GameObject hookObject;
	public float timeToLive = 1;

	public void SetText(string text)
	{
		guiText.text = text;
	}

	public void Update()
	{
		timeToLive -= Time.deltaTime;
		if (timeToLive <= 0 || !hookObject)
		{
			Destroy(gameObject);
			return;
		}
		transform.position = Camera.main.WorldToViewportPoint(hookObject.transform.position);
	}
}
