/*
 * Scrolls the shared material's main and bump textures backward along U, one full cycle per 10
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class FliessbandUV : MonoBehaviour
{
	public void Update ()
	{
		var offset = new Vector2(Mathf.Repeat(-Time.timeSinceLevelLoad * 0.1f, 1), 0);
		renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
		renderer.sharedMaterial.SetTextureOffset("_BumpMap", offset);
	}

	public void Main ()
	{
	}
}
