/*
 * Kills the ball once while it stays in this trigger and the press's local height lies strictly
 * between minY and maxY. This class never resets killed.
 */
using UnityEngine;
[System.Serializable]
public class PressDamage : MonoBehaviour
{
	public float minY = -1000;
	public float maxY = 1000.0f;
	public Transform press;
	private bool killed = false;
	public virtual void  OnTriggerStay ( Collider other )
	{
		if (press.localPosition.y>minY)
		{
			if (press.localPosition.y<maxY)
			{
				if (other.GetComponent<Ball>()!=null && !killed)
				{
					killed = true;
					GameManager.singleton.KillBall();
				}
			}
		}
	}
}
