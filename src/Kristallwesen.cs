/*
 * On the first Ball entry this plays its default animation and the "open" clip on each ancestor
 * that has one. After the default clip's length it switches to "idle", and ancestors that have
 * "idle0" switch to that clip.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Kristallwesen : MonoBehaviour
{
	private bool activated = false;
	
	public IEnumerator OnTriggerEnter(object other)
	{
		if (!activated && ((Component)other).GetComponent(typeof(Ball)) != null)
		{
			activated = true;
			((Animation)GetComponent(typeof(Animation))).Play();
			var t = ((Transform)GetComponent(typeof(Transform))).parent;
			while (t)
			{
				if (t.GetComponent(typeof(Animation)) && ((Animation)t.GetComponent(typeof(Animation)))["open"])
				{
					((Animation)t.GetComponent(typeof(Animation))).Play("open");
				}
				t = t.parent;
			}
			// Waits for the default clip to end before idle starts; if there is no default clip,
			// reading its length throws.
			yield return new WaitForSeconds(((Animation)GetComponent(typeof(Animation))).clip.length);
			((Animation)GetComponent(typeof(Animation))).Play("idle");
			t = ((Transform)GetComponent(typeof(Transform))).parent;
			while (t)
			{
				if (t.GetComponent(typeof(Animation)) && ((Animation)t.GetComponent(typeof(Animation)))["idle0"])
				{
					((Animation)t.GetComponent(typeof(Animation))).Play("idle0");
				}
				t = t.parent;
			}
		}
	}

	public void Main ()
	{
	}
}
