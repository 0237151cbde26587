/*
 * Keeps a row of energy icons as children of this object. The row is rebuilt whenever its length
 * differs from startEnergy, or from zero when not playing. Icons past the current energy are
 * dimmed.
 */
using System;

[System.Serializable]
public class LivesAndEnergy : UnityEngine.MonoBehaviour {
	public UnityEngine.GameObject liveObject;
	private UnityEngine.GameObject[] liveObjects;
	public UnityEngine.GameObject energyObject;
	private UnityEngine.GameObject[] energyObjects;
	
	public int curEActive;
	
	public LivesAndEnergy() {
		curEActive = 0;
	}

	public void OnLevelWasLoaded() {
		// The animation restarts from the beginning on each level load.
		animation.Rewind();
		animation.Play();
	}

	public void Update() {
		// A 64-pixel width as a viewport fraction: 0.1 on a 640-pixel-wide screen.
		float size = 64f / UnityEngine.Screen.width;
		int n_energy = GameManager.singleton.startEnergy;
		if (!GameManager.singleton.isPlaying) {
			n_energy = 0;
		}
		int lenE = 0;
		if (energyObjects != null) {
			lenE = energyObjects.Length;
		}
		if (lenE != n_energy) {
			if (energyObjects != null) {
				UnityEngine.GameObject[] oldObjects = energyObjects;
				int i = 0;
				for (int count = oldObjects.Length; i < count; i++) {
					UnityEngine.Object.Destroy(oldObjects[i]);
				}
			}
			energyObjects = new UnityEngine.GameObject[n_energy];
			// Setting -1 forces the alpha pass below to run for the new icons.
			curEActive = -1;
			for (int i = 0; i < n_energy; i++) {
				energyObjects[i] = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(energyObject);
				energyObjects[i].transform.parent = transform;
				// Icons sit near the top-left, spaced 1.1 icon widths apart.
				energyObjects[i].transform.localPosition = new UnityEngine.Vector3(size * 0.7f + i * size * 1.1f, 1 - size, 0);
				float newSize = 64f / UnityEngine.Screen.width;
				{
					UnityEngine.Vector3 scale = energyObjects[i].transform.localScale;
					scale.x = newSize;
					energyObjects[i].transform.localScale = scale;
				}
				{
					UnityEngine.Vector3 scale = energyObjects[i].transform.localScale;
					// The height is multiplied by the aspect ratio so the icon is square in
					// pixels.
					scale.y = energyObjects[i].transform.localScale.x * UnityEngine.Screen.width / UnityEngine.Screen.height;
					energyObjects[i].transform.localScale = scale;
				}
			}
		}
		if (curEActive != GameManager.singleton.energy) {
			for (int i = 0; i < n_energy; i++) {
				// Icons below the current energy get alpha 0.5, the rest 0.1.
				float newAlpha = i < GameManager.singleton.energy ? 0.5f : 0.1f;
				{
					UnityEngine.Color color = energyObjects[i].guiTexture.color;
					color.a = newAlpha;
					energyObjects[i].guiTexture.color = color;
				}
			}
			curEActive = GameManager.singleton.energy;
		}
	}
	
}
