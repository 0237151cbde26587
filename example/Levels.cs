// The engine's part: the scenes are not written, so the game's first two levels are built here in
// code, holding what the scripts look up. Missing art is blank: textures, sounds and clips are empty
// placeholders with a length.
using System;
using UnityEngine;

public static class Levels
{
	/// <summary>
	/// Install fills these, and both the level builders and the prefab builders read them, so
	/// Install has to run before any level loads.
	/// </summary>
	public static GameObject managerPrefab, ballPrefab, bubblePrefab, coinPrefab, endPrefab, energyPrefab;

	/// <summary>
	/// Adds the components in the order given. With no types the object keeps only its transform,
	/// as SpawnPosition does, carrying just a name and a position.
	/// </summary>
	public static GameObject Make(string name, Vector3 position, params Type[] components)
	{
		var g = new GameObject(name);
		g.transform.position = position;
		foreach (var type in components) g.AddComponent(type);
		return g;
	}

	public static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };
	/// <summary>
	/// Every sound is half a second long, so with this AudioSource isPlaying turns false 0.5 s of
	/// game time after Play.
	/// </summary>
	public static AudioClip Sound(string name) => new AudioClip { name = name, length = 0.5f };

	/// <summary>Makes the prefabs and hands the engine stand-in the builders of level 0 and level 1.</summary>
	public static void Install()
	{
		// Host.Prefab runs each builder at once, so the order here matters. The ball's builder
		// reads bubblePrefab, and the manager's reads the ball, coin and end prefabs, so each of
		// these must already be set.
		bubblePrefab = Host.Prefab(() => Make("bubble", Vector3.zero, typeof(GUIText), typeof(Bubble)));
		ballPrefab = Host.Prefab(() =>
		{
			var ball = Make("ball", Vector3.zero, typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource), typeof(Ball));
			ball.tag = "Player";
			var script = ball.GetComponent<Ball>();
			script.bubble = bubblePrefab;
			script.goSound = Sound("go"); script.hitSound = Sound("hit"); script.hurtSound = Sound("hurt"); script.jumpSound = Sound("jump");
			// The character is a child of the ball, so copies made from the prefab bring it and
			// its roll and talk clips along.
			var character = Make("mainchar_ani", Vector3.zero, typeof(Animation));
			character.animation.AddClip(Clip("roll", 1), "roll");
			character.animation.AddClip(Clip("talk", 1), "talk");
			character.transform.parent = ball.transform;
			return ball;
		});
		coinPrefab = Host.Prefab(() =>
		{
			var coin = Make("coin", Vector3.zero, typeof(BoxCollider), typeof(AudioSource), typeof(Pickup));
			// This is a trigger, so when the ball's Rigidbody overlaps it the host itself sends
			// OnTriggerEnter to both objects, with no Collide call needed.
			coin.collider.isTrigger = true;
			coin.audio.clip = Sound("ping");
			coin.GetComponent<Pickup>().pickupType = PickupType.Coin;
			return coin;
		});
		endPrefab = Host.Prefab(() =>
		{
			var end = Make("levelend", Vector3.zero, typeof(MeshRenderer), typeof(Animation), typeof(levelend));
			end.animation.AddClip(Clip("cheer", 2), "cheer");
			end.GetComponent<levelend>().textures = new Texture[] { new Texture2D() };
			return end;
		});
		energyPrefab = Host.Prefab(() =>
		{
			var icon = Make("energy", Vector3.zero, typeof(GUITexture));
			// An empty pixelArea would make HitTest accept presses anywhere on the screen. This 1
			// by 1 area at the bottom-left corner keeps the icon from taking the mouse.
			icon.guiTexture.pixelArea = new Rect(0, 0, 1, 1);
			return icon;
		});
		managerPrefab = Host.Prefab(() =>
		{
			var gm = Make("GameManager", Vector3.zero, typeof(AudioSource), typeof(GameManager));
			var manager = gm.GetComponent<GameManager>();
			manager.ballPrefab = new[] { ballPrefab };
			manager.properCoin = coinPrefab;
			manager.endAnimation = endPrefab;
			manager.gui = new GUISkin();
			return gm;
		});
		// The position in Host.levels is the level index, so LoadLevel(0) runs Level0 and
		// LoadLevel(1) runs Level1.
		Host.levels.Add(Level0);
		Host.levels.Add(Level1);
	}

	public static GameObject MainCamera(Vector3 position)
	{
		var camera = Make("Main Camera", position, typeof(Camera), typeof(AudioSource), typeof(BallFollow));
		// Camera.main finds the camera by this tag.
		camera.tag = "MainCamera";
		return camera;
	}

	static void Level0()
	{
		MainCamera(Vector3.zero);
		Make("LoadScreen", Vector3.zero, typeof(LoadScreen));
		Make("GameManagerLauncher", Vector3.zero, typeof(GameManagerLauncher)).GetComponent<GameManagerLauncher>().gm = managerPrefab;
	}

	public static GameObject Coin(Vector3 position)
	{
		// Unlike coinPrefab, a coin placed in the level has no AudioSource and no ping sound.
		var coin = Make("Coin", position, typeof(BoxCollider), typeof(Pickup));
		coin.collider.isTrigger = true;
		coin.GetComponent<Pickup>().pickupType = PickupType.Coin;
		return coin;
	}

	/// <summary>A small playable level: the ball spawns at (0, 10), coins at (0, 14) and (20, 5), the goal at (0, 17).</summary>
	public static void Level1()
	{
		MainCamera(new Vector3(0, 10, -25));
		Make("SpawnPosition", new Vector3(0, 10, 0));
		Make("GameManagerLauncher", Vector3.zero, typeof(GameManagerLauncher)).GetComponent<GameManagerLauncher>().gm = managerPrefab;
		Make("PadMaker", Vector3.zero, typeof(GUITexture), typeof(PadMaker));
		var plane = Make("ClickPlane", Vector3.zero, typeof(BoxCollider));
		plane.layer = 8;
		// This is a BoxCollider 5000 units wide and high and 0.01 deep around the origin, on layer
		// 8. The host's mouse raycast skips only layer 2, so this layer is not excluded.
		plane.transform.localScale = new Vector3(5000, 5000, 0.01f);
		var paddle = Make("Paddle", Vector3.zero, typeof(AudioSource), typeof(MultiAudio), typeof(JumpPad));
		paddle.GetComponent<MultiAudio>().clips = new[] { Sound("boing") };
		paddle.GetComponent<JumpPad>().velo = 25;
		// It is placed 10000 units out on every axis, far from the play area around the origin.
		Make("StickPaddle", new Vector3(10000, 10000, 10000), typeof(BoxCollider), typeof(StickPaddle));
		Make("ShowPath", Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(ShowPath));
		Make("BallLight", Vector3.zero, typeof(Light), typeof(BallLight));
		Make("InvincibleSphere", Vector3.zero, typeof(MeshRenderer));
		Make("BloodParticles", Vector3.zero, typeof(ParticleEmitter));
		Coin(new Vector3(0, 14, 0));
		Coin(new Vector3(20, 5, 0));
		// The goal has no Rigidbody of its own, so it reports only when the ball's Rigidbody
		// overlaps it.
		Make("Goal", new Vector3(0, 17, 0), typeof(BoxCollider), typeof(GoalTrigger)).collider.isTrigger = true;
		Make("Timer", Vector3.zero, typeof(GUIText), typeof(Timer));
		Make("LivesAndEnergy", Vector3.zero, typeof(Animation), typeof(LivesAndEnergy)).GetComponent<LivesAndEnergy>().energyObject = energyPrefab;
	}
}
