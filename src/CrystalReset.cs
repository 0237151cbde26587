/*
 * When anything enters this trigger, plays its own animation if there is one. It then deactivates
 * every ChrystalSwitch in the scene and clears their MessageBox activated flags.
 */
using UnityEngine;
[System.Serializable]
public class CrystalReset : MonoBehaviour
{
	public virtual void  OnTriggerEnter ()
	{
		if (animation)
		{
			animation.Play();
		}
		foreach (ChrystalSwitch crystalSwitch in UnityEngine.Object.FindObjectsOfType(typeof(ChrystalSwitch))) {
			crystalSwitch.DeActivate();
			if (crystalSwitch.GetComponent<MessageBox>())
			{
				crystalSwitch.GetComponent<MessageBox>().activated = false;
			}
		}
	}
}
