/*
 * Each physics step, pulls the ball toward this object with an inverse-square force while it is
 * inside cutOffDistance.
 */
using UnityEngine;
using System;

[Serializable]
public class BlackHole : MonoBehaviour
{
	public float cutOffDistance;
	public float gravity;
	public BlackHole()
	{
		cutOffDistance = 5.0f;
		gravity = 10.0f;
	}

	public void FixedUpdate()
	{
		GameObject go = GameManager.singleton.ball;
		if (null != go)
		{
			Vector3 diff = go.transform.position - this.transform.position;
			if (diff.sqrMagnitude < (cutOffDistance * cutOffDistance))
			{
				// With gravity 10 at distance 2, the pull is 10 / 4 = 2.5 toward the center.
				go.rigidbody.AddForce(((-diff.normalized * this.gravity) / diff.sqrMagnitude));
			}
		}
		return;
	}

	public void Main()
	{
	}

}
