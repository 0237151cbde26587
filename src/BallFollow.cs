/*
 * The main camera's follow script: x follows the ball, y follows it while allowFreeYScroll is set,
 * else moves by constantYScroll per second; y never goes below minY, and shake adds a random offset
 * of that size. z is left to whoever moves the camera in depth.
 */
using UnityEngine;

[System.Serializable]
public class BallFollow : MonoBehaviour
{
	public bool allowFreeYScroll = true;
	public float constantYScroll = 0;
	public float minY = -1000;
	public float shake = 0;
	private float height;

	public void Start()
	{
		height = transform.position.y;
		Follow(0);
	}

	public void LateUpdate()
	{
		Follow(Time.deltaTime);
	}

	private void Follow(float delta)
	{
		GameObject ball = GameManager.singleton ? GameManager.singleton.ball : null;
		if (!ball)
			return;
		if (allowFreeYScroll)
			height = ball.transform.position.y;
		else
			height += constantYScroll*delta;
		height = Mathf.Max(height, minY);
		Vector3 pos = transform.position;
		pos.x = ball.transform.position.x + shake*(Random.value*2-1);
		pos.y = height + shake*(Random.value*2-1);
		transform.position = pos;
	}

	/// <summary>
	/// One screen's height as the camera sees it at the ball's depth.
	/// </summary>
	private float ScreenHeight()
	{
		return 2*Mathf.Abs(transform.position.z)*Mathf.Tan(camera.fieldOfView*0.5f*Mathf.Deg2Rad);
	}

	public void ScrollUp()
	{
		height += ScreenHeight();
	}

	public void ScrollDown()
	{
		height -= ScreenHeight();
	}
}
