/*
 * On the first Ball collision this plays a sound, destroys switchWall and fades the material from
 * dim grey to bright in 50 steps of 0.04 s. DeActivate restores the dim look on each level load.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ChrystalSwitch : MonoBehaviour
{
	public GameObject switchWall;
	public Color col;
	
	public bool activated = false;
	
	public void DeActivate ()
	{
		activated = false;
		// sharedMaterial is shared by every renderer that uses it, so both the reset and the fade
		// change all of them at once.
		renderer.sharedMaterial.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
		renderer.sharedMaterial.SetColor("_ReflectColor", col * 0.15f);
		renderer.sharedMaterial.SetColor("_SpecColor", new Color(0, 0, 0));
	}

	public void OnLevelWasLoaded ()
	{
		DeActivate();
	}

	public IEnumerator OnCollisionEnter(Collision coll)
	{		
		// Ball rollt nur einmal über den Stein, schaltet dann Durchgang frei
		if (coll.collider.GetComponent(typeof(Ball)) != null && !activated)
		{
			// Set before the first yield, so further collisions during the two-second fade skip
			// this block.
			activated = true; // wichtig!
			
			// Sound abfeuern
			if (audio)
			{
				audio.Play();
			}
			
			if (switchWall)
			{
				Destroy(switchWall);
			}
			
			for (var i = 0; i < 50; i++)
			{
				renderer.sharedMaterial.SetColor("_Color", Color.Lerp(new Color(0.5f, 0.5f, 0.5f), new Color(1, 1, 1), i / 50f));
				renderer.sharedMaterial.SetColor("_ReflectColor", Color.Lerp(col * 0.15f, col, i / 50f));
				renderer.sharedMaterial.SetColor("_SpecColor", Color.Lerp(new Color(0, 0, 0), new Color(1, 1, 1), i / 50f));
				yield return new WaitForSeconds(0.04f);
			}
		}
	}

	public void Main ()
	{
	}
}
