// The rules, branches and error paths that the jobs rest on.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the game rules one at a time against the shared GameManager `gm` and `ball` from
/// GameTest. Each test first calls Play or Open, or fills Host.levels before that call when it
/// needs more scenes. It then drives the simulated host by single frames or by seconds of game
/// time, and reads back fields, `Time.timeScale`, `Physics.gravity` or the last spoken line in
/// `Said`. Coroutines are started directly on `gm`, so effects applied before a coroutine's first
/// yield can be asserted on the very next line, while later steps need Host.Frame or Host.Run.
/// </summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// StartCoroutine runs `CollectPickup` at once up to its first yield, so the checks right after
	/// each call see that part of the effect without advancing time.
	/// </summary>
	void Collect(PickupType type) => gm.StartCoroutine(gm.CollectPickup(type));

	[Fact]
	public void CollectPickupGivesEachTypeItsEffect()
	{
		Play();
		// Energy is already 4 here, so the unchanged value after the Energy pickup shows that the
		// pickup never lifts energy past that level.
		gm.energy = 4;
		Collect(PickupType.Energy);
		Assert.Equal(4, gm.energy);
		// Two SlowMo pickups in a row still leave 0.4 rather than 0.4 × 0.4 = 0.16, so the pickup
		// sets the time scale and does not multiply it.
		Collect(PickupType.SlowMo);
		Collect(PickupType.SlowMo);
		Assert.Equal(0.4f, Time.timeScale);
		Collect(PickupType.Stick);
		Assert.True(gm.stickyPaddle);
		Collect(PickupType.NewMaxEnergy);
		Assert.Equal((5, 5), (gm.startEnergy, gm.energy));
		var path = (ShowPath)Object.FindObjectOfType(typeof(ShowPath));
		// Clearing `follow` first means the assertion can only pass if the ShowPath pickup assigns
		// the ball.
		path.follow = null;
		Collect(PickupType.ShowPath);
		Assert.Same(ball, path.follow);
		// With 99 coins banked, one more coin gives the 100th. The tuple shows totalCoins wrapping
		// to 0, energy going from 2 to 3 and a level coin being counted, and the combined message
		// only appears after the next frame.
		gm.energy = 2;
		gm.totalCoins = 99;
		Collect(PickupType.Coin);
		Assert.Equal((5, 1, 0, 3), (gm.score, gm.levelCoins, gm.totalCoins, gm.energy));
		Host.Frame();
		Assert.Equal("100 Coins!\n1-UP!", Said);
	}

	[Fact]
	public void TimedEffectsRestoreUnlessTheBallRespawned()
	{
		Open();
		// Two lives let the KillBall below respawn the ball instead of ending the game.
		gm.startLives = 2;
		gm.StartPlaying();
		// The ball exists only after a couple of frames, so `ball` is re-read from `gm`
		// afterwards.
		Frames(2);
		ball = gm.ball;
		Collect(PickupType.LowGrav);
		Collect(PickupType.Larger);
		// LowGrav scales the default −9.81 by 0.3 (≈ −2.943), and Larger doubles the ball's x
		// scale.
		Assert.Equal(-9.81f * 0.3f, Physics.gravity.y, 3);
		Assert.Equal(2, ball.transform.localScale.x);
		// Within 15.02 seconds both timed effects have run out, putting back the default gravity
		// and a unit scale and announcing it.
		Host.Run(15.02f);
		Assert.Equal(-9.81f, Physics.gravity.y, 3);
		Assert.Equal(1, ball.transform.localScale.x);
		Assert.Equal("Normality\nrestored.", Said);
		Collect(PickupType.HighGrav);
		Collect(PickupType.Smaller);
		Assert.Equal(-9.81f * 3, Physics.gravity.y, 3);
		Assert.Equal(0.5f, ball.transform.localScale.x);
		// The ball dies and respawns within 2.1 seconds. A LowGrav taken on the new ball still
		// holds 7 seconds later, so the timers started before the death do not undo it.
		gm.StartCoroutine(gm.KillBall("respawn"));
		Host.Run(2.1f);
		Collect(PickupType.LowGrav);
		Host.Run(7);
		Assert.Equal(-9.81f * 0.3f, Physics.gravity.y, 3);
	}

	[Fact]
	public void PickupRespawnsKillsItsParentRaisesTheCoinPitchAndAnimatesNearby()
	{
		Play();
		// With a respawn delay of 2, the collected pickup jumps from y 3 to 1003 and returns to y
		// 3 once 2.02 seconds have passed.
		var respawning = Make<Pickup>(new Vector3(3, 3, 0), typeof(BoxCollider));
		respawning.respawnDelay = 2;
		Trigger(respawning, ball);
		Assert.Equal(1003, respawning.transform.position.y);
		Host.Run(2.02f);
		Assert.Equal(3, respawning.transform.position.y);
		var holder = Make("holder", Vector3.zero, typeof(BoxCollider));
		var held = Make<Pickup>(Vector3.zero, typeof(BoxCollider));
		held.transform.parent = holder.transform;
		// With `killParent` set, collecting the child removes its holder. Destruction takes effect
		// after the frame, hence the Host.Frame before the check.
		held.killParent = true;
		Trigger(held, ball);
		Host.Frame();
		Assert.False(holder);
		// These are the two coins placed by the level.
		var coins = Object.FindObjectsOfType(typeof(Pickup)).Cast<Pickup>().Where(p => p.name == "coin(Clone)").ToArray();
		Trigger(coins[0], ball);
		Trigger(coins[1], ball);
		// Each coin picked up in sequence raises the pitch by a factor of 1.05, so the second
		// reads 1.05² ≈ 1.1025.
		Assert.Equal(1.05f * 1.05f, coins[1].audio.pitch, 3);
		// The pickup starts 30 units from the ball, close enough for its child to animate. Moving
		// it 20 further away stops the clip within a second.
		var spinning = Make<Pickup>(ball.transform.position + new Vector3(30, 0, 0));
		var child = Make("spin", Vector3.zero, typeof(Animation));
		child.animation.AddClip(Levels.Clip("spin", 1), "spin");
		child.animation.wrapMode = WrapMode.Loop;
		child.transform.parent = spinning.transform;
		// A kinematic ball stays still, so only the pickup's movement changes the distance.
		ball.rigidbody.isKinematic = true;
		Host.Frame();
		Assert.True(child.animation.isPlaying);
		spinning.transform.position += new Vector3(20, 0, 0);
		Host.Run(1);
		Assert.False(child.animation.isPlaying);
	}

	[Fact]
	public void RankPlacesTiesBelowAndEndGameShiftsTheTable()
	{
		Open();
		int[] table = { 50, 40, 40, 30, 20, 10, 5, 4, 3, 2 };
		// The table holds two entries tied at 40, at indices 1 and 2.
		for (int i = 0; i < 10; i++) gm.scores[i] = new HighScoreEntry { name = "n" + i, score = table[i] };
		gm.score = 40;
		// A score of 40 ranks at index 3, below both equal entries, not at the first tie.
		Assert.Equal(3, gm.GetRank());
		// EndGame inserts a blank-named entry at that rank and shifts the rest down, dropping the
		// old last entry (n9, score 2).
		gm.EndGame();
		Assert.Equal(new[] { "n0", "n1", "n2", "", "n3", "n4", "n5", "n6", "n7", "n8" }, gm.scores.Select(s => s.name));
		Assert.Equal(new[] { 50, 40, 40, 40, 30, 20, 10, 5, 4, 3 }, gm.scores.Select(s => s.score));
		gm.score = 3;
		// A score of 3 only equals the last entry, and ties sit below, so it gets no place (−1).
		Assert.Equal(-1, gm.GetRank());
	}

	[Fact]
	public void HurtBallIgnoresHitsInItsWindowAndKillsAtZero()
	{
		Play();
		gm.HurtBall();
		// A hit 0.9 seconds after the first one falls inside the safety window, so energy stays at
		// 3.
		Host.Run(0.9f);
		gm.HurtBall();
		Assert.Equal(3, gm.energy);
		// After 1.1 seconds in total the window is over. With energy at 1 the next hit reaches 0,
		// and the ball is gone within 0.1 seconds.
		Host.Run(0.2f);
		gm.energy = 1;
		gm.HurtBall();
		Assert.Equal(0, gm.energy);
		Host.Run(0.1f);
		Assert.False(ball);
	}

	[Fact]
	public void KillBallPassesTheTurnReloadsAndEndsWithoutLives()
	{
		Open();
		gm.startLives = 2;
		gm.ballPrefab = new[] { Levels.ballPrefab, Levels.ballPrefab };
		// `twoPlayers` is private, so reflection is used to turn on the two-player turn switching.
		typeof(GameManager).GetField("twoPlayers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(gm, true);
		gm.StartPlaying();
		Frames(2);
		gm.StartCoroutine(gm.KillBall("one"));
		// The turn passes to player 1 as soon as the kill starts, before the 2-second respawn
		// wait.
		Assert.Equal(1, gm.curPlayer);
		Host.Run(2.1f);
		Assert.True(gm.ball && gm.isPlaying);
		Assert.Equal((1, 1), (gm.numLives[0], gm.numLives[1]));
		// Player 0 has no lives left, so the next death keeps the turn with player 1.
		gm.numLives[0] = 0;
		gm.StartCoroutine(gm.KillBall("two"));
		Assert.Equal(1, gm.curPlayer);
		Host.Run(2.1f);
		Assert.Equal(0, gm.numLives[1]);
		// Neither player has lives now, so this death ends the game instead of reloading.
		gm.StartCoroutine(gm.KillBall("three"));
		Host.Run(2.1f);
		Assert.False(gm.isPlaying);
	}

	[Fact]
	public void LevelLoadSetsEnergyByLevelAndCountsEveryCoin()
	{
		// Level 1 gets one extra BonBon, one SuperCoin and one TutorialScreen, all of which count
		// towards the level's coin total.
		Host.levels[1] = () =>
		{
			Levels.Level1();
			Make("bonbon", Vector3.zero, typeof(BonBon));
			Make("super", Vector3.zero, typeof(SuperCoin));
			Make("tutorial", Vector3.zero, typeof(TutorialScreen));
		};
		while (Host.levels.Count < 13) Host.levels.Add(Levels.Level1);
		Play();
		gm.StartCoroutine(gm.FinishLevel());
		Host.Frame();
		// The level's two coins plus the added objects give a total of 16.
		Assert.Equal("Yippieh!\n0 of 16\ncoins collected.", Said);
		Application.LoadLevel(6);
		Host.Frame();
		// The starting energy is chosen by scene index: 5 for scene 6 and 6 for scene 12.
		Assert.Equal(5, gm.startEnergy);
		Application.LoadLevel(12);
		Host.Frame();
		Assert.Equal(6, gm.startEnergy);
	}

	[Fact]
	public void PerfectScoreAwardsAHundredCoins()
	{
		Host.levels[1] = () =>
		{
			Levels.Level1();
			// Turning every pickup into a Live pickup leaves no coins uncollected, which is
			// reported as a perfect score and brings the score to 500.
			foreach (Pickup coin in Object.FindObjectsOfType(typeof(Pickup))) coin.pickupType = PickupType.Live;
		};
		Play();
		gm.StartCoroutine(gm.FinishLevel());
		Host.Frame();
		Assert.StartsWith("Yippieh!\nPerfect Score!", Said);
		Assert.Equal(500, gm.score);
	}

	[Fact]
	public void PauseKeepsSlowMotionAndTheLastScenePauseEndsTheGame()
	{
		// A second scene is added so that scene 2 below is the last one.
		Host.levels.Add(Levels.Level1);
		Play();
		Collect(PickupType.SlowMo);
		Host.Press("p");
		Host.Frame();
		Host.Release("p");
		Assert.Equal(0, Time.timeScale);
		// The resume button brings back the slow-motion 0.4 that held before the pause, not 1.
		Click(433, 452);
		Assert.Equal(0.4f, Time.timeScale);
		Application.LoadLevel(2);
		Frames(2);
		// Escape in the last scene ends the game and keeps the slow-motion time scale.
		Host.Press("escape");
		Host.Frame();
		Assert.False(gm.isPlaying);
		Assert.Equal(0.4f, Time.timeScale);
	}

	[Fact]
	public void PaddleScalesWithLengthAndSkipsAHeldOrDisabledBall()
	{
		Play();
		var pad = (JumpPad)Object.FindObjectOfType(typeof(JumpPad));
		var maker = (PadMaker)Object.FindObjectOfType(typeof(PadMaker));
		// The paddle runs from x 5 to x −5 at height 2, a length of 10.
		maker.startPos = new Vector3(5, 2, 0);
		maker.endPos = new Vector3(-5, 2, 0);
		// Cross moves the falling ball from y 3 to y 2.4 over two frames, so the pad can register
		// the pass from one frame to the next.
		void Cross()
		{
			ball.rigidbody.velocity = new Vector3(0, -1, 0);
			ball.transform.position = new Vector3(0, 3, 0);
			Host.Frame();
			ball.transform.position = new Vector3(0, 2.4f, 0);
			Host.Frame();
		}
		// The ball is held (kinematic), then its Ball script is disabled, then play is stopped.
		// None of the three passes counts as a jump.
		ball.rigidbody.isKinematic = true;
		Cross();
		ball.GetComponent<Ball>().enabled = false;
		ball.rigidbody.isKinematic = false;
		Cross();
		gm.isPlaying = false;
		ball.GetComponent<Ball>().enabled = true;
		Cross();
		Assert.Equal(0, pad.jumpCount);
		gm.isPlaying = true;
		Cross();
		Assert.Equal(1, pad.jumpCount);
		// Only the final pass in live play counts, and it bounces the ball up at about 25 units
		// per second.
		Near(25, ball.rigidbody.velocity.y, 0.3f);
	}

	[Fact]
	public void PadMakerClampsTheSizeAndSwapsInTheStickyPaddle()
	{
		Play();
		var maker = (PadMaker)Object.FindObjectOfType(typeof(PadMaker));
		var pad = ((JumpPad)Object.FindObjectOfType(typeof(JumpPad))).transform;
		var stick = ((StickPaddle)Object.FindObjectOfType(typeof(StickPaddle))).transform;
		// A 20-unit span is clamped to a pad scale of 10.
		maker.startPos = new Vector3(20, 2, 0);
		maker.endPos = new Vector3(0, 2, 0);
		Host.Frame();
		Assert.Equal(10, pad.localScale.x);
		// A 0.5-unit span is raised to the minimum scale of 1.
		maker.endPos = new Vector3(19.5f, 2, 0);
		Host.Frame();
		Assert.Equal(1, pad.localScale.x);
		gm.stickyPaddle = true;
		Host.Frame();
		// The sticky paddle takes the start position while the normal pad is parked at 10000 on
		// every axis. Turning it off swaps them back.
		Assert.Equal(new Vector3(10000, 10000, 10000), pad.position);
		Assert.Equal(new Vector3(20, 2, 0), stick.position);
		gm.stickyPaddle = false;
		Host.Frame();
		Assert.Equal(new Vector3(20, 2, 0), pad.position);
		Assert.Equal(new Vector3(10000, 10000, 10000), stick.position);
	}

	[Fact]
	public void NotYetCountsDownThenClosesTheWindow()
	{
		Open();
		Host.Frame();
		// At start-up the registration window shows a "Not Yet" button with a countdown suffix.
		Assert.Contains(GUI.shown, t => t.StartsWith("Not Yet\n"));
		// Pressing the button during the countdown leaves the window open.
		WindowButton(20, 160);
		Assert.Contains("Register\nin-game", GUI.shown);
		Host.Run(5);
		// After 5 seconds the suffix is gone, and the same press closes the window.
		Assert.Contains("Not Yet", GUI.shown);
		WindowButton(20, 160);
		Assert.DoesNotContain("Register\nin-game", GUI.shown);
	}

	[Fact]
	public void RegisterViaWwwOpensTheStoreOfTheLanguageAndQuits()
	{
		Open();
		// Language 2 selects the French store page ("lang=fr").
		gm.language = 2;
		Time.timeScale = 0.5f;
		WindowButton(300, 160);
		Assert.EndsWith("lang=fr", Application.openedURLs.Single());
		Assert.True(Application.quit);
		// Opening the store quits the application and restores normal time first.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void InGamePurchaseIsAnsweredUnpaid()
	{
		Open();
		int asked = RegistrationManager.purchaseRequests;
		WindowButton(400, 160);
		Assert.DoesNotContain("Register\nin-game", GUI.shown);
		// The purchase request is counted a few frames later, and the player is still unregistered
		// afterwards.
		Frames(4);
		Assert.Equal(asked + 1, RegistrationManager.purchaseRequests);
		Assert.False(RegistrationManager.IsRegisteredB());
	}

	/// <summary>
	/// NextDouble always returns 0, the lowest possible roll, so any random chance check made
	/// through it passes.
	/// </summary>
	class Lowest : System.Random
	{
		public override double NextDouble() => 0;
	}

	[Fact]
	public void RandomKillOnlyHitsUnregisteredPlayPastSceneFour()
	{
		while (Host.levels.Count < 7) Host.levels.Add(Levels.Level1);
		Play();
		UnityEngine.Random.source = new Lowest();
		Application.LoadLevel(4);
		Frames(3);
		// A registered player in scene 5 keeps the ball even with every roll at its lowest.
		SetRegistered(true);
		Application.LoadLevel(5);
		Frames(3);
		Assert.True(gm.ball);
		SetRegistered(false);
		// Once unregistered, a single frame in scene 5 is enough for the ninja kill.
		Host.Frame();
		Assert.Equal("ARRRRGH! I've been caught by Ninjas!", Said);
	}

	[Fact]
	public void MultiStringFallsBackToNullAndMessageBoxToItsMessage()
	{
		Play();
		var lines = new MultiString { strs = new[] { "Hi" } };
		Assert.Equal("Hi", lines.GetString());
		gm.language = 1;
		// Language 1 has no entry in the one-element array, so GetString returns null instead of
		// falling back to index 0.
		Assert.Null(lines.GetString());
		// A MessageBox with no strings set speaks its own default message.
		Trigger(Make<MessageBox>(Vector3.zero, typeof(BoxCollider)), ball);
		Host.Frame();
		Assert.Equal("Bla Bla", Said);
	}

	[Theory]
	[InlineData("de-DE", 1, "Los geht's!", "Autsch!", "Ohhh Nein!")]
	[InlineData("fr-FR", 2, "Allez! On y va!", "Aille! a fait mal!", "Oh noooon!")]
	public void SpokenLinesFollowTheSystemLanguage(string culture, int language, string greeting, string hurt, string killed)
	{
		var before = CultureInfo.CurrentUICulture;
		// The culture is swapped only around Play, because the language is read at start-up. The
		// finally block restores it even if Play throws.
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		try { Play(); }
		finally { CultureInfo.CurrentUICulture = before; }
		Assert.Equal(language, gm.language);
		Assert.Equal(greeting, Said);
		gm.HurtBall();
		Host.Frame();
		Assert.Equal(hurt, Said);
		var kill = Make<KillObject>(Vector3.zero, typeof(BoxCollider));
		// The KillObject gets one frame before it is triggered.
		Host.Frame();
		Trigger(kill, ball);
		Host.Frame();
		Assert.Equal(killed, Said);
	}

	[Theory]
	[InlineData(32, "", QualityLevel.Fastest)]
	[InlineData(100, "", QualityLevel.Simple)]
	[InlineData(200, "", QualityLevel.Beautiful)]
	[InlineData(256, "", QualityLevel.Fantastic)]
	[InlineData(256, "Intel", QualityLevel.Beautiful)]
	public void FirstRunQualityFollowsGraphicsMemory(int memory, string vendor, QualityLevel expected)
	{
		// The graphics memory size picks the first-run quality level, and a vendor string
		// containing "Intel" lowers 256 from Fantastic to Beautiful.
		SystemInfo.graphicsMemorySize = memory;
		SystemInfo.graphicsDeviceVendor = vendor;
		Open();
		Assert.Equal(expected, QualitySettings.currentLevel);
	}
}
