/*
 * Switches on the Ball component of any object entering this trigger, the counterpart of
 * BallRelease.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;

[Serializable]
public class BallHold : MonoBehaviour
{
	public BallHold()
	{
	}

	public void OnTriggerEnter(Collider other)
	{
		if (!RuntimeServices.EqualityOperator(other.GetComponent(typeof(Ball)), null))
		{
			RuntimeServices.SetProperty(other.GetComponent(typeof(Ball)), "enabled", true);
		}
		return;
	}

	public void Main()
	{
	}

}
