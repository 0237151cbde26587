/*
 * Disables the ball-following camera script at start and parks the camera at a fixed spot, then
 * re-enables following when something enters this trigger.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class EnableCameraTrigger : UnityEngine.MonoBehaviour
{

	public virtual void Start()
	{
		RuntimeServices.SetProperty(Object.FindObjectOfType(typeof(BallFollow)),"enabled",false);
		Camera.main.transform.position = new Vector3(-57,17,24);
	}

	public virtual void OnTriggerEnter()
	{
		RuntimeServices.SetProperty(Object.FindObjectOfType(typeof(BallFollow)),"enabled",true);
	}
}
