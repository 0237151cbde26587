/*
 * Lifts this object 1000 units above its start while both on switches are active and the off
 * switch is not; otherwise it keeps the object at its start.
 */
using UnityEngine;
[System.Serializable]
public class DoubleChrystalSwitch : MonoBehaviour
{
	public ChrystalSwitch on1;
	public ChrystalSwitch on2;
	public ChrystalSwitch off;
	private Vector3 basePos;
	public virtual void  Start ()
	{
		basePos = transform.position;
	}
	public virtual void  Update ()
	{
		if (on1.activated&&on2.activated&&!off.activated)
		{
			transform.position = basePos+Vector3.up*1000;
		}
		else
		{
			transform.position = basePos;
		}
	}
}
