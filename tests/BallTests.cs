// Jobs 12 to 24: the ball, paddles, path, cannon, camera, HUD and tutorial.
using System.Linq;
using UnityEngine;
using Xunit;

public class BallTests : GameTest
{
	[Fact]
	public void Job12_BallKeepsZAndJumpsWhenStuck()
	{
		Play();
		var floor = Make("floor", new Vector3(0, 9, 0), typeof(BoxCollider));
		// The ball starts 3 units off the play plane; one frame later its z must be back at 0.
		ball.transform.position = new Vector3(0, 10, 3);
		Host.Frame();
		Assert.Equal(0, ball.transform.position.z);
		// Each pass zeroes the velocity and reports a resting contact, so the ball looks stuck on
		// the floor. The loop stops as soon as an upward speed of 5 appears, or after 52 frames so
		// the test cannot hang.
		for (int i = 0; i < 52 && ball.rigidbody.velocity.y < 5; i++)
		{
			ball.rigidbody.velocity = Vector3.zero;
			Host.Collide(ball, floor, Vector3.up, "OnCollisionStay");
			Host.Frame();
		}
		Assert.InRange(ball.rigidbody.velocity.y, 9, 10);
		Assert.Same(ball.GetComponent<Ball>().jumpSound, ball.audio.clip);
		// Hurting the ball must switch the invincibility sphere on by the next frame.
		gm.HurtBall();
		Host.Frame();
		Assert.True(GameObject.Find("InvincibleSphere").active);
		var character = ball.GetComponent<Ball>().character.animation;
		// Talk(0.5) starts the character's talk clip at once; 0.6 s later, past the 0.5 s, nothing
		// is playing.
		ball.GetComponent<Ball>().StartCoroutine(ball.GetComponent<Ball>().Talk(0.5f));
		Assert.True(character.IsPlaying("talk"));
		Host.Run(0.6f);
		Assert.False(character.isPlaying);
	}

	[Fact]
	public void Job13_ImpactAndRollingSoundsFollowTheSpeed()
	{
		Play();
		var surface = Make<ObjectSoundSurface>(Vector3.zero, typeof(BoxCollider));
		surface.collisionSound = Levels.Sound("knock");
		surface.rollSound = Levels.Sound("roll");
		ball.audio.Stop();
		// A fall at 10 units per second onto a sound surface plays its knock at volume 0.75; the
		// test pins that volume at this one speed only.
		ball.rigidbody.velocity = new Vector3(0, -10, 0);
		Host.Collide(ball, surface.gameObject, Vector3.up);
		Assert.Same(surface.collisionSound, ball.audio.clip);
		Assert.Equal(0.75f, ball.audio.volume);
		ball.audio.Stop();
		// A sideways speed of 6 during a resting contact switches to the looping roll sound at
		// volume 0.5, and leaving the contact stops it.
		ball.rigidbody.velocity = new Vector3(6, 0, 0);
		Host.Collide(ball, surface.gameObject, Vector3.up, "OnCollisionStay");
		Assert.Same(surface.rollSound, ball.audio.clip);
		Assert.True(ball.audio.loop);
		Assert.Equal(0.5f, ball.audio.volume);
		Host.Collide(ball, surface.gameObject, Vector3.up, "OnCollisionExit");
		Assert.False(ball.audio.isPlaying);
		var plain = Make("plain", Vector3.zero, typeof(BoxCollider));
		// A collider without a sound surface falls back to the ball's own hit sound; at speed 13
		// that plays at volume 0.5.
		ball.rigidbody.velocity = new Vector3(0, -13, 0);
		Host.Collide(ball, plain, Vector3.up);
		Assert.Same(ball.GetComponent<Ball>().hitSound, ball.audio.clip);
		Assert.Equal(0.5f, ball.audio.volume);
	}

	[Fact]
	public void Job14_BubbleFollowsItsHookAndGoesAfterItsTime()
	{
		Play();
		var bubble = ((GameObject)Object.Instantiate(Levels.bubblePrefab)).GetComponent<Bubble>();
		bubble.hookObject = ball;
		bubble.timeToLive = 0.5f;
		bubble.SetText("Hi");
		ball.transform.position = new Vector3(3, 12, 0);
		Frames(2);
		Assert.Equal("Hi", bubble.guiText.text);
		// After two frames the bubble's x equals the ball's viewport x to three decimals, so the
		// bubble tracks its hook in viewport space.
		Assert.Equal(Camera.main.WorldToViewportPoint(ball.transform.position).x, bubble.transform.position.x, 3);
		// timeToLive seconds later the bubble is destroyed; a fresh bubble with a zero timeToLive
		// is gone after one frame.
		Host.Run(0.5f);
		Assert.False(bubble);
		bubble = ((GameObject)Object.Instantiate(Levels.bubblePrefab)).GetComponent<Bubble>();
		bubble.hookObject = ball;
		bubble.timeToLive = 0;
		Host.Frame();
		Assert.False(bubble);
	}

	[Fact]
	public void Job15_DraggingPlacesThePaddle()
	{
		Play();
		var maker = (PadMaker)Object.FindObjectOfType(typeof(PadMaker));
		var pad = ((JumpPad)Object.FindObjectOfType(typeof(JumpPad))).transform;
		// The paddle sits at the first drag point (4,2). Its length of 5 is the distance from
		// there to (1,-2), a 3-4-5 triangle, and its 53.13° turn is atan(4/3).
		Player.Drag(new Vector3(4, 2, 0), new Vector3(1, -2, 0));
		Near(0, (new Vector3(4, 2, 0) - pad.position).magnitude);
		Near(5, pad.localScale.x, 0.05f);
		Near(53.13f, pad.eulerAngles.z, 0.5f);
		Assert.True(maker.didPlacePad);
		// Even with the maker switched off, starting a new session must switch a paddle maker back
		// on.
		maker.enabled = false;
		gm.StartPlaying();
		Host.Frame();
		Assert.True(((PadMaker)Object.FindObjectOfType(typeof(PadMaker))).enabled);
	}

	/// <summary>
	/// Puts the paddle maker's end points length/2 either side of x = 0 at height 2. It then runs
	/// one frame so the paddle is rebuilt from them, and returns the scene's jump pad.
	/// </summary>
	JumpPad Paddle(float length)
	{
		var pad = (JumpPad)Object.FindObjectOfType(typeof(JumpPad));
		var maker = (PadMaker)Object.FindObjectOfType(typeof(PadMaker));
		maker.startPos = new Vector3(length / 2, 2, 0);
		maker.endPos = new Vector3(-length / 2, 2, 0);
		Host.Frame();
		return pad;
	}

	[Fact]
	public void Job16_PaddleThrowsTheBallOff()
	{
		Play();
		var pad = Paddle(8);
		// Waits up to 2 s for the first bounce off the 8-long paddle. The expected upward speed is
		// 25 × (0.4 + 0.6 × 0.512) = 17.68, within 0.3, and the pad plays the first clip of its
		// MultiAudio.
		Until(() => pad.jumpCount > 0, 2);
		Near(25 * (0.4f + 0.6f * 0.512f), ball.rigidbody.velocity.y, 0.3f);
		Assert.Same(pad.GetComponent<MultiAudio>().clips[0], pad.audio.clip);
	}

	[Fact]
	public void Job17_StickyPaddleHoldsAndShootsTheBall()
	{
		Play();
		var stick = (StickPaddle)Object.FindObjectOfType(typeof(StickPaddle));
		stick.transform.position = new Vector3(0, 9, 0);
		// A contact from the sticky paddle catches the ball and removes the paddle maker until the
		// shot.
		Host.Collide(stick.gameObject, ball, Vector3.down);
		Assert.False(GameObject.Find("PadMaker"));
		Vector3 aim = OnScreen(new Vector3(-5, 0, 0));
		Host.MouseMove(aim.x, aim.y);
		Host.Run(0.2f);
		// Between 0.2 s and 0.6 s the held ball moves less than 0.25 units.
		Vector3 held = ball.transform.position;
		Host.Run(0.4f);
		Near(0, (held - ball.transform.position).magnitude, 0.25f);
		Host.MouseDown(aim.x, aim.y);
		Host.Frame();
		Host.MouseUp();
		// One click launches the ball at 10 along the paddle's up axis, plus one frame of gravity.
		// With the aim at (-5,0,0), below and left of the paddle at (0,9), that axis must point
		// left and down.
		Near(0, (stick.transform.up * 10 + Physics.gravity * Time.deltaTime - ball.rigidbody.velocity).magnitude);
		Assert.True(stick.transform.up.x < -0.3f && stick.transform.up.y < -0.8f);
		Assert.True(GameObject.Find("PadMaker"));
	}

	[Fact]
	public void Job18_PathFollowsTheFlightUnderGravity()
	{
		Play();
		var path = (ShowPath)Object.FindObjectOfType(typeof(ShowPath));
		Host.Run(1.5f);
		ball.rigidbody.velocity = new Vector3(5, 5, 0);
		ball.transform.position = new Vector3(0, 10, 0);
		Host.Frame();
		Vector3[] verts = path.GetComponent<MeshFilter>().mesh.vertices;
		// The mesh holds 40 vertices. The midpoint of vertices 20 and 21 must lie, to one decimal,
		// where position plus 0.2 s of velocity plus gravity × 0.018 (0.02² × 45) lands.
		Assert.Equal(40, verts.Length);
		Assert.True(path.renderer.enabled);
		Vector3 v0 = ball.rigidbody.velocity, p0 = ball.transform.position;
		Vector3 mid = (verts[20] + verts[21]) * 0.5f, expected = p0 + v0 * 0.2f + Physics.gravity * (0.02f * 0.02f * 45);
		Assert.Equal(expected.x, mid.x, 1);
		Assert.Equal(expected.y, mid.y, 1);
		// With nothing to follow, the path renderer is hidden.
		path.follow = null;
		Host.Frame();
		Assert.False(path.renderer.enabled);
	}

	[Fact]
	public void Job19_CannonCatchesAimsAndShoots()
	{
		Play();
		var cannon = Make<Cannon>(new Vector3(0, 5, 0), typeof(BoxCollider), typeof(AudioSource));
		var sleeper = Make<AmeisenKanone>(new Vector3(0, 5, 0), typeof(BoxCollider));
		sleeper.cannon = cannon;
		sleeper.bubble = Levels.bubblePrefab;
		Host.Frame();
		// The guard's bubble reads z after one frame and has grown to start with ZzzZzz after 0.5
		// s.
		Assert.Equal("z", Said);
		Host.Run(0.5f);
		Assert.StartsWith("ZzzZzz", Said);
		// The guard's trigger hands the ball to the cannon, removes the paddle maker and parks the
		// paddle at (1000,1000,1000).
		Trigger(sleeper, ball);
		Assert.Same(ball, cannon.capturedBall);
		Assert.False(GameObject.Find("PadMaker"));
		Assert.Equal(new Vector3(1000, 1000, 1000), Object.FindObjectOfType(typeof(JumpPad)).transform().position);
		// Aiming right keeps the ball within 1.1 of the cannon and closes the guard's bubble.
		Vector3 aim = OnScreen(new Vector3(10, 5, 0));
		Host.MouseMove(aim.x, aim.y);
		Host.Run(0.1f);
		Near(0, (new Vector3(0, 5, 0) - ball.transform.position).magnitude, 1.1f);
		Assert.False(Field<GameObject>(sleeper, "curBubble"));
		Host.MouseDown(aim.x, aim.y);
		Host.Frame();
		Host.MouseUp();
		Host.Frame();
		// The shot says Wheeee!, frees the ball, turns the cannon's right axis toward the aim and
		// sets the ball's velocity to 50 along it. The paddle maker is back within 0.2 s.
		Assert.Equal("Wheeee!", Said);
		Assert.Null(cannon.capturedBall);
		Assert.True(cannon.transform.right.x > 0.9f);
		Near(0, (cannon.transform.right * 50 - ball.rigidbody.velocity).magnitude, 0.5f);
		Host.Run(0.2f);
		Assert.True(GameObject.Find("PadMaker"));
		// A level without a paddle maker or paddle still lets the cannon catch.
		Object.Destroy(GameObject.Find("PadMaker"));
		Object.Destroy(GameObject.Find("Paddle"));
		Host.Frame();
		Trigger(cannon, ball);
		Assert.Same(ball, cannon.capturedBall);
	}
}

static class Shortcuts
{
	/// <summary>
	/// Casts to Component, so it works only for components; a GameObject or any other non-component
	/// Object throws InvalidCastException.
	/// </summary>
	public static Transform transform(this Object o) => ((Component)o).transform;
}
