// Jobs 20 to 24: camera follow, paddle power zones, listener, HUD and tutorial.
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : GameTest
{
	[Fact]
	public void Job20_CameraFollowsScrollsAndParks()
	{
		Play();
		var follow = Camera.main.GetComponent<BallFollow>();
		ball.rigidbody.isKinematic = true;
		ball.transform.position = new Vector3(5, 20, 0);
		// With the ball frozen at (5,20), 2.5 s is enough for the camera to settle exactly on it.
		Host.Run(2.5f);
		Assert.Equal((5f, 20f), (Camera.main.transform.position.x, Camera.main.transform.position.y));
		// A shake of 0.5 moves x by up to 0.5, and by more than zero.
		follow.shake = 0.5f;
		Host.Frame();
		Assert.InRange(Camera.main.transform.position.x, 4.5f, 5.5f);
		Assert.NotEqual(5, Camera.main.transform.position.x);
		follow.shake = 0;
		follow.allowFreeYScroll = false;
		// Scrolling at -3 per second from y 20 gives 20 - 0.6 = 19.4 after 0.2 s; one second later
		// y is clamped at minY 19.
		follow.constantYScroll = -3;
		follow.minY = 19;
		Host.Run(0.2f);
		Near(19.4f, Camera.main.transform.position.y, 0.05f);
		Host.Run(1);
		Assert.Equal(19, Camera.main.transform.position.y);
		follow.constantYScroll = 0;
		var scroller = Make<CameraScroller>(new Vector3(0, 25, 0), typeof(BoxCollider));
		// Entering the scroller below y 25 and leaving above it raises the camera to 19 + 50 × tan
		// 30° ≈ 47.87.
		ball.transform.position = new Vector3(5, 24, 0);
		Trigger(scroller, ball);
		ball.transform.position = new Vector3(5, 26, 0);
		Trigger(scroller, ball, "OnTriggerExit");
		Host.Frame();
		Near(19 + 50 * Mathf.Tan(30 * Mathf.Deg2Rad), Camera.main.transform.position.y);
		// A parking trigger disables the follow on its first frame and puts the camera at
		// (-57,17,24); the ball entering it enables the follow again.
		var parking = Make<EnableCameraTrigger>(Vector3.zero, typeof(BoxCollider));
		Host.Frame();
		Assert.False(follow.enabled);
		Assert.Equal(new Vector3(-57, 17, 24), Camera.main.transform.position);
		Trigger(parking, ball);
		Assert.True(follow.enabled);
	}

	[Fact]
	public void Job21_PowerZoneDepowersThePaddleUntilTheBallLeaves()
	{
		Play();
		var pad = (JumpPad)Object.FindObjectOfType(typeof(JumpPad));
		var follow = Camera.main.GetComponent<BallFollow>();
		var zone = Make<PadDePower>(Vector3.zero, typeof(BoxCollider));
		// Inside the zone the paddle has speed 0 and bounciness 0.5, the path is hidden, and the
		// camera scrolls down at 3 with minY 65. Leaving restores speed 25, bounciness 0, the
		// path, free scrolling and minY 32.
		Trigger(zone, ball);
		Assert.Equal((0f, 0.5f), (pad.velo, pad.bouncyness));
		Assert.False(GameObject.Find("ShowPath"));
		Assert.Equal((false, -3f, 65f), (follow.allowFreeYScroll, follow.constantYScroll, follow.minY));
		Trigger(zone, ball, "OnTriggerExit");
		Assert.Equal((25f, 0f), (pad.velo, pad.bouncyness));
		Assert.True(GameObject.Find("ShowPath"));
		Assert.Equal((true, 32f), (follow.allowFreeYScroll, follow.minY));
		// A PadOff trigger disables the paddle maker and deactivates the paddle.
		Trigger(Make<PadOff>(Vector3.zero, typeof(BoxCollider)), ball);
		Assert.False(((PadMaker)Object.FindObjectOfType(typeof(PadMaker))).enabled);
		Assert.False(pad.gameObject.active);
	}

	[Fact]
	public void Job22_ListenerFollowsTheBallWhilePlaying()
	{
		Play();
		var listener = Make<Listener>(Vector3.zero);
		Camera.main.transform.rotation = Quaternion.Euler(10, 0, 0);
		Host.Frame();
		// The listener copies the ball's position and the camera's 10° pitch.
		Assert.Equal(ball.transform.position, listener.transform.position);
		Near(10, listener.transform.eulerAngles.x);
	}

	[Fact]
	public void Job23_EnergyIconsAndTimer()
	{
		Play();
		var hud = (LivesAndEnergy)Object.FindObjectOfType(typeof(LivesAndEnergy));
		var timer = (Timer)Object.FindObjectOfType(typeof(Timer));
		// With energy 2, the first two icons show alpha 0.5 and the other two 0.1. After 3 s the
		// timer reads 0:03, and it is cleared once play stops.
		gm.energy = 2;
		Host.Run(3);
		var icons = hud.GetComponentsInChildren(typeof(GUITexture)).Cast<GUITexture>().ToArray();
		Assert.Equal(new[] { 0.5f, 0.5f, 0.1f, 0.1f }, icons.Select(i => i.color.a));
		Assert.Equal("0:03", timer.guiText.text);
		gm.isPlaying = false;
		Host.Frame();
		Assert.Equal("", timer.guiText.text);
	}

	TutorialScreen Tutorial()
	{
		var tutorial = Make<TutorialScreen>(Vector3.zero, typeof(AudioSource));
		// Two blank pages, enough for a next step and a skip.
		tutorial.images = new Texture[] { new Texture2D(), new Texture2D() };
		return tutorial;
	}

	[Fact]
	public void Job24_TutorialPagesNextAndSkip()
	{
		Play();
		var tutorial = Tutorial();
		tutorial.openAutomatically = true;
		tutorial.skipObject = Make("skip", Vector3.zero);
		tutorial.skipAnimObject = Make("anim", Vector3.zero, typeof(Animation)).animation;
		tutorial.skipAnimObject.AddClip(Levels.Clip("go", 1), "go");
		var extra = Make("extra", Vector3.zero);
		extra.active = false;
		tutorial.activateObjects = new[] { extra };
		Host.Run(0.2f);
		Assert.True(ball.rigidbody.isKinematic);
		Assert.False(GameObject.Find("ShowPath"));
		Assert.False(((PadMaker)Object.FindObjectOfType(typeof(PadMaker))).enabled);
		Assert.Contains(GUI.shown, t => t.StartsWith("Welcome To"));
		// Buttons are clicked at offsets from the window corner (width/2 - 220, height/2 - 200):
		// (370,465) turns to the second page and (270,465) skips.
		Click(Screen.width / 2 - 220 + 370, Screen.height / 2 - 200 + 465);
		Assert.Contains(GUI.shown, t => t.StartsWith("You can guide"));
		Click(Screen.width / 2 - 220 + 270, Screen.height / 2 - 200 + 465);
		// Skipping destroys the skip object, plays its animation, activates the listed objects,
		// releases the ball and removes the Next button.
		Assert.False(tutorial.skipObject);
		Assert.True(tutorial.skipAnimObject.isPlaying);
		Assert.True(extra.active);
		Assert.False(ball.rigidbody.isKinematic);
		Assert.DoesNotContain("Next", GUI.shown);
	}
}
