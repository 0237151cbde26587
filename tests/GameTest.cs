// Shared set-up of the tests: the example's levels on a fresh engine stand-in, a session started
// through the game's own manager, and the engine's part (triggers, collisions, mouse, frames).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected GameManager gm;
	protected GameObject ball;

	protected GameTest()
	{
		Host.Reset();
		Levels.Install();
		UnityEngine.Random.source = new System.Random(7);
		Pickup.numCoins = 0;
		Pickup.lastCoin = -1;
		CollideDestructor.blockTime = -1;
		TutorialScreen.skip = false;
		SetRegistered(false);
	}

	/// <summary>Test code alone sets the purchase to paid.</summary>
	protected static void SetRegistered(bool paid) =>
		typeof(RegistrationManager).GetField("registered", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, paid);

	protected static T Field<T>(object target, string name) =>
		(T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

	/// <summary>Loads level 1, whose launcher makes the manager.</summary>
	protected void Open(int level = 1)
	{
		Application.LoadLevel(level);
		Frames(2);
		gm = GameManager.singleton;
	}

	/// <summary>Opens level 1 and starts playing: the ball is spawned and started.</summary>
	protected void Play()
	{
		Open();
		gm.StartPlaying();
		Frames(2);
		ball = gm.ball;
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Host.Frame();
	}

	protected static void Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds / Host.Step && !done(); i++) Host.Frame();
		Assert.True(done());
	}

	protected static GameObject Make(string name, Vector3 position, params Type[] components) => Levels.Make(name, position, components);

	protected static T Make<T>(Vector3 position, params Type[] more) where T : Component =>
		Make(typeof(T).Name, position, more.Append(typeof(T)).ToArray()).GetComponent<T>();

	/// <summary>An object with an Animation holding the named clips, one second each.</summary>
	protected static GameObject Animated(string name, params string[] clips)
	{
		var g = Make(name, Vector3.zero, typeof(Animation));
		foreach (var clip in clips) g.animation.AddClip(Levels.Clip(clip, 1), clip);
		return g;
	}

	protected static void Trigger(Component target, GameObject other, string message = "OnTriggerEnter") => Host.Send(target.gameObject, message, other.collider);

	/// <summary>The text of the newest speech bubble.</summary>
	protected static string Said => ((Bubble)UnityEngine.Object.FindObjectsOfType(typeof(Bubble)).LastOrDefault())?.guiText.text;

	protected static void Click(float x, float y) => Player.Click(x, y);

	/// <summary>Clicks a 100 by 100 button of the registration window at its window position.</summary>
	protected static void WindowButton(float x, float y) => Click(Screen.width / 2 - 210 + x + 50, Screen.height / 2 - 200 + y + 50);

	protected static Vector3 OnScreen(Vector3 world) => Player.OnScreen(world);

	/// <summary>Force per mass on the ball in one frame, gravity taken away.</summary>
	protected Vector3 Push(Action act)
	{
		Vector3 v = ball.rigidbody.velocity;
		act();
		Host.Frame();
		return (ball.rigidbody.velocity - v) / Time.deltaTime - Physics.gravity;
	}

	protected static void Near(float expected, float actual, float tolerance = 0.01f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
}
