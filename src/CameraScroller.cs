/*
 * Detects the ball passing vertically through this trigger and tells the main camera's BallFollow
 * to scroll. Entry records the side the ball came from; on exit, a change of side means a
 * crossing, and the exit side picks ScrollUp or ScrollDown.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;
using System.Runtime;

[Serializable]
public class CameraScroller : MonoBehaviour
{
	/// <summary>
	/// Ball height relative to this object at entry; its sign marks the entry side.
	/// </summary>
	private float entered;
	public CameraScroller()
	{
	}

	public void OnTriggerEnter(Collider other)
	{
		if (!RuntimeServices.EqualityOperator(other.GetComponent(typeof(Ball)), null))
		{
			entered = other.transform.position.y - this.transform.position.y;
		}
		return;
	}

	public void OnTriggerExit(Collider other)
	{
		if (!RuntimeServices.EqualityOperator(other.GetComponent(typeof(Ball)), null))
		{
			// Entered -1 and exit offset +2 give -2, an upward crossing; leaving on the entry side
			// gives a positive product and no scroll.
			if ((this.entered * (other.transform.position.y - this.transform.position.y)) < 0)
			{
				if (((other.transform.position.y > this.transform.position.y) && (!RuntimeServices.EqualityOperator(UnityEngine.Camera.main.GetComponent(typeof(BallFollow)), null))))
				{
					// Called by method name, so BallFollow must have ScrollUp and ScrollDown.
					UnityRuntimeServices.Invoke(UnityEngine.Camera.main.GetComponent(typeof(BallFollow)), "ScrollUp", new object[0], typeof(MonoBehaviour));
				}
				if (((other.transform.position.y < this.transform.position.y) && (!RuntimeServices.EqualityOperator(UnityEngine.Camera.main.GetComponent(typeof(BallFollow)), null))))
				{
					UnityRuntimeServices.Invoke(UnityEngine.Camera.main.GetComponent(typeof(BallFollow)), "ScrollDown", new object[0], typeof(MonoBehaviour));
				}
			}
		}
		return;
	}

	public void Main()
	{
	}

}
