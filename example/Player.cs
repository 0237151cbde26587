// The player's hand on the mouse, as the example and the tests use it.
using UnityEngine;

public static class Player
{
	/// <summary>Presses and releases the mouse at a point as the GUI counts it (from the top left).</summary>
	public static void Click(float x, float y)
	{
		Host.MouseDown(x, Screen.height - y);
		Host.Frame();
		Host.MouseUp();
		Host.Frame();
	}

	/// <summary>Where a point of the level at depth 0 shows on the screen, in pixels from the bottom left.</summary>
	public static Vector3 OnScreen(Vector3 world)
	{
		Vector3 v = Camera.main.WorldToViewportPoint(world);
		return new Vector3(v.x * Screen.width, v.y * Screen.height, 0);
	}

	/// <summary>Presses the mouse over one point of the level, drags to another and lets go.</summary>
	public static void Drag(Vector3 from, Vector3 to)
	{
		Vector3 a = OnScreen(from), b = OnScreen(to);
		Host.MouseDown(a.x, a.y);
		Host.Frame();
		Host.MouseMove(b.x, b.y);
		Host.Frame();
		Host.MouseUp();
		Host.Frame();
	}
}
