/*
 * Bobs in place until struck, then falls under physics for eight seconds before snapping back to
 * its start. It also clears the hit flag that Candyshield sets.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class CandyStrawberry : MonoBehaviour
{
	private Vector3 startPos;
	private bool pushed = false;
	public bool hit = false;
	public virtual IEnumerator  OnCollisionEnter ()
	{
		if (pushed)
		{
			yield break;
		}
		pushed = true;
		rigidbody.isKinematic = false;
		audio.Play();
		yield return new WaitForSeconds(8);
		rigidbody.isKinematic = true;
		transform.position = startPos;
		transform.rotation = Quaternion.identity;
		pushed = false;
		hit = false;
	}
	public virtual void  Start ()
	{
		startPos = transform.position;
	}
	public virtual void  Update ()
	{
		if (!pushed)
		{
			float y;
			Vector3 ty;
			// The bob swings 0.5 units above and below the start height, completing one cycle
			// about every 1.05 seconds (2π/6).
			y = startPos.y+Mathf.Sin(Time.time*6)*0.5f;
			ty = transform.position;
			ty.y = y;
			transform.position = ty;
		}
	}
}
