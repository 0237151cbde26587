// Jobs 1 to 11: the session, its screens and rules (GameManager and its launchers).
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Walks the game session from start-up to quit through GameManager and the screens it launches.
/// The tests seed PlayerPrefs, click or press keys through the host, and then read the manager's
/// fields, the shown GUI texts and the last spoken line. Timing checks bracket each wait between
/// two Host.Run steps, one just before and one just after the expected moment.
/// </summary>
public class SessionTests : GameTest
{
	[Fact]
	public void Job01_StartUpMakesOneManagerThatSurvivesTheLoad()
	{
		// The settings and scores are stored before scene 0 loads so that the new manager reads
		// them during start-up.
		SystemInfo.graphicsMemorySize = 192;
		SystemInfo.graphicsDeviceVendor = "Intel Inc.";
		PlayerPrefs.SetString("names0", "Ann");
		PlayerPrefs.SetInt("scores0", 50);
		PlayerPrefs.SetInt("musicEnable", 0);
		PlayerPrefs.SetFloat("volume", 0.25f);
		// Scene 0 moves on to scene 1 by itself, leaving exactly one surviving manager.
		Application.LoadLevel(0);
		Frames(3);
		gm = GameManager.singleton;
		Assert.Equal(1, Application.loadedLevel);
		Assert.Single(Object.FindObjectsOfType(typeof(GameManager)));
		Assert.True(gm);
		// 192 MB of graphics memory together with this vendor string gives the Simple quality
		// level.
		Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("firstRun", 1));
		Assert.Equal(("Ann", 50), (gm.scores[0].name, gm.scores[0].score));
		// Score slots with nothing stored are filled as "Nobody" with 0 points.
		Assert.Equal(("Nobody", 0), (gm.scores[9].name, gm.scores[9].score));
		Assert.False(gm.musicEnable);
		Assert.Equal(0.25f, AudioListener.volume);
		Assert.Contains("Register\nin-game", GUI.shown);
	}

	[Fact]
	public void Job02_EnteredCodeIsRefused()
	{
		Open();
		WindowButton(200, 160);
		// The clicks are offsets from the centre of the registration window and focus the name
		// field and then the code field.
		Click(Screen.width / 2 - 210 + 255, Screen.height / 2 - 200 + 115);
		Host.Type("Ann");
		Host.Frame();
		Click(Screen.width / 2 - 210 + 255, Screen.height / 2 - 200 + 165);
		Host.Type("1234");
		Host.Frame();
		Assert.Contains("Ann", GUI.shown);
		Assert.Contains("1234", GUI.shown);
		// The entered code is refused with a "Sorry" message, and pressing again dismisses it.
		WindowButton(280, 160);
		Assert.Contains(GUI.shown, t => t.StartsWith("Sorry"));
		Assert.False(RegistrationManager.IsRegisteredA());
		WindowButton(280, 160);
		Assert.DoesNotContain("OK", GUI.shown);
	}

	[Fact]
	public void Job03_StartButtonStartsPlayingAndDownloadOpensThePage()
	{
		Open();
		Click(Screen.width - 130, Screen.height - 60);
		Assert.Contains("http://www.download-site.example/download.html", Application.openedURLs);
		// A non-zero score set beforehand shows that Start resets it.
		gm.score = 9;
		Click(Screen.width - 130, Screen.height - 160);
		ball = gm.ball;
		Assert.True(gm.isPlaying);
		Assert.Equal((0, 0, 0, 1), (gm.score, gm.totalCoins, gm.numLives[0], gm.numLives[1]));
		Assert.Equal(4, gm.energy);
		Assert.Equal(new Vector3(0, 10, 0), GameObject.Find("SpawnPosition").transform.position);
		Assert.Equal("Let's Go!", Said);
		Assert.Same(ball, ((ShowPath)Object.FindObjectOfType(typeof(ShowPath))).follow);
		Assert.Same(ball.transform, GameObject.Find("BallLight").transform.parent);
		// The camera starts about 10 units in front of the scene and backs off to −25 within 3
		// seconds.
		Assert.InRange(Camera.main.transform.position.z, -11, -10);
		Host.Run(3);
		Near(-25, Camera.main.transform.position.z);
	}

	[Fact]
	public void Job04_LevelLoadSwapsCoinsAndWaitsForTheCameraIntro()
	{
		// Scene 2 gives the main camera a one-second intro clip.
		Host.levels.Add(() => { Levels.Level1(); Camera.main.gameObject.AddComponent<Animation>().AddClip(Levels.Clip("intro", 1), "intro"); });
		Play();
		Assert.Equal(2, Object.FindObjectsOfType(typeof(Pickup)).Count(p => p.name == "coin(Clone)"));
		Assert.Equal(4, gm.startEnergy);
		Application.LoadLevel(2);
		Host.Frame();
		Assert.True(Camera.main.animation.IsPlaying("intro"));
		Assert.False(gm.ball);
		// The ball appears only after the intro: it is absent at 0.9 seconds and present at 1.1.
		Host.Run(0.9f);
		Assert.False(gm.ball);
		Host.Run(0.2f);
		Assert.True(gm.ball);
	}

	[Fact]
	public void Job05_PickupIsCollectedAndFliesOff()
	{
		Play();
		// A pickup with no type set gives an extra life.
		var pickup = Make<Pickup>(new Vector3(3, 3, 0), typeof(BoxCollider), typeof(ConstantForce), typeof(AudioSource));
		pickup.audio.clip = Levels.Sound("ping");
		Host.Frame();
		Trigger(pickup, ball);
		Assert.Equal(1, gm.numLives[0]);
		Assert.Equal("1-UP!", Said);
		Assert.True(pickup.audio.isPlaying);
		Assert.True(pickup.constantForce.enabled);
		// Once collected, the pickup is pushed up and back by a constant force, loses its collider
		// a frame later and is destroyed between 4.9 and 5.1 seconds.
		Assert.Equal(new Vector3(0, 30, 5), pickup.constantForce.force);
		Host.Frame();
		Assert.False(pickup.collider);
		Host.Run(4.9f);
		Assert.True(pickup);
		Host.Run(0.2f);
		Assert.False(pickup);
	}

	[Fact]
	public void Job06_DamageCostsEnergyOnceInTheSafetyWindow()
	{
		Play();
		var damage = Make<DamageObject>(Vector3.zero, typeof(BoxCollider));
		Trigger(damage, ball);
		Host.Frame();
		Assert.Equal(3, gm.energy);
		Assert.Equal("That hurt!", Said);
		Assert.Equal(1, GameObject.Find("BloodParticles").particleEmitter.emitted);
		// A second hit in the same moment is ignored because of the safety window.
		Trigger(damage, ball);
		Assert.Equal(3, gm.energy);
	}

	[Fact]
	public void Job07_DeathRestoresTheWorldAndEndsTheGameWithoutLives()
	{
		Play();
		Time.timeScale = 0.4f;
		Physics.gravity *= 3;
		// KillBall puts back normal time and gravity and detaches the ball light before its first
		// yield, so the checks hold right away.
		gm.StartCoroutine(gm.KillBall("Bye"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new Vector3(0, -9.81f, 0), Physics.gravity);
		Assert.Null(GameObject.Find("BallLight").transform.parent);
		Host.Frame();
		Assert.Equal("Bye", Said);
		Host.Run(0.1f);
		Assert.False(ball);
		Assert.Equal("Bye", Said);
		// The ball is gone after 0.1 seconds, but with no lives left the game only ends after the
		// wait of about 2 seconds.
		Assert.True(gm.isPlaying);
		Host.Run(2);
		Assert.False(gm.isPlaying);
	}

	[Fact]
	public void Job08_FinishLevelReportsCoinsAndEndsTheGame()
	{
		Play();
		var music = Camera.main.audio;
		// A second looping source is played so that the check can tell the camera music, which
		// keeps playing, from other sounds, which stop.
		var other = Make<AudioSource>(Vector3.zero);
		other.clip = music.clip = Levels.Sound("music");
		other.loop = music.loop = true;
		other.Play();
		music.Play();
		gm.StartCoroutine(gm.FinishLevel());
		Host.Frame();
		Assert.Equal("levelend(Clone)", Camera.main.transform.Find("levelend(Clone)").name);
		Assert.False(Camera.main.GetComponent<BallFollow>());
		Assert.Equal("Yippieh!\n0 of 2\ncoins collected.", Said);
		Host.Run(0.1f);
		Assert.False(gm.isPlaying);
		Assert.False(other.isPlaying);
		Assert.True(music.isPlaying);
		Host.Run(1.5f);
		// After 1.6 seconds the level music has dropped to 0.3 volume.
		Assert.Equal(0.3f, music.volume);
	}

	[Fact]
	public void Job09_PauseThenContinueWithReturnThenAbort()
	{
		Host.levels.Add(Levels.Level1);
		Play();
		Host.Press("p");
		Host.Frame();
		Host.Release("p");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Continue", GUI.shown);
		Host.Press("return");
		Host.Frame();
		Host.Release("return");
		Assert.Equal(1, Time.timeScale);
		Assert.True(ball);
		Host.Press("escape");
		Host.Frame();
		// The click goes to the abort button of the pause screen that Escape opened, which ends
		// the run and restores the time scale.
		Click(591, 452);
		Assert.Equal("Aborted.", Said);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Job10_QuitRestoresTimeAndGravity()
	{
		Play();
		Time.timeScale = 0.4f;
		Physics.gravity = Vector3.zero;
		Application.Quit();
		Host.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new Vector3(0, -9.81f, 0), Physics.gravity);
	}

	[Fact]
	public void Job11_ShiftLevelsMovesSevenStepsWhileBlocked()
	{
		Open();
		// Shifting the level list blocks further shifts at once. About 0.16 seconds later the
		// offset has moved seven steps of −1 and the block is lifted.
		gm.StartCoroutine(gm.ShiftLevels(-1));
		Assert.True(Field<bool>(gm, "levelBlock"));
		Host.Run(0.16f);
		Assert.Equal(-7, Field<int>(gm, "levelOffset"));
		Assert.False(Field<bool>(gm, "levelBlock"));
	}
}
