/*
 * The speech bubble: shows its text (the GUIText on its object) at the hook object's place on
 * screen, counts timeToLive down and removes itself once the time has run out; once the hook is gone
 * it stays where the hook last was.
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
		if (timeToLive <= 0)
		{
			Destroy(gameObject);
			return;
		}
		if (hookObject)
			transform.position = Camera.main.WorldToViewportPoint(hookObject.transform.position);
	}
}
