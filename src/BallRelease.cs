/*
 * Switches off the Ball component of any object entering this trigger; BallHold and
 * BallReleaseWhileTouching can turn it back on.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;

[Serializable]
public class BallRelease : MonoBehaviour
{
	public BallRelease()
	{
	}

	public void OnTriggerEnter(Collider other)
	{
		if (!RuntimeServices.EqualityOperator(other.GetComponent(typeof(Ball)), null))
		{
			RuntimeServices.SetProperty(other.GetComponent(typeof(Ball)), "enabled", false);
		}
		return;
	}

	public void Main()
	{
	}

}
