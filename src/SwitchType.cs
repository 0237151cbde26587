/*
 * Three switch modes, SwitchOn, SwitchOff and Toggle, valued 0 to 2.
 */
using UnityEngine;
[System.Serializable]
public enum SwitchType
{
	SwitchOn,
	SwitchOff,
	Toggle
}
