/*
 * Kinds of pickup effect; their order sets each member's underlying integer value.
 */
using UnityEngine;
[System.Serializable]
public enum PickupType
{
	Live,
	Energy,
	SlowMo,
	LowGrav,
	Larger,
	Smaller,
	ShowPath,
	NewMaxEnergy,
	Coin,
	HighGrav,
	Stick
}
