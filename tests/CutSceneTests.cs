// Jobs 74 to 79: cut-scenes and credits.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the scripted scenes: the ending, the crystal friend, the UFO, the captured friend, rooms
/// that switch children, and the credits. Each test starts level 1 and builds a scene object with
/// its clips, bubble prefab and hook. It then triggers that object with the ball and follows the
/// dialogue through the newest bubble's text. Along the way it asserts what happens to the ball,
/// the camera, the skybox and the session at set times.
/// </summary>
public class CutSceneTests : GameTest
{
	/// <summary>
	/// True while the ball's character plays its talk clip, which the tests use as the sign that a
	/// spoken line is running.
	/// </summary>
	bool Talking => ball.GetComponent<Ball>().character.animation.IsPlaying("talk");

	[Fact]
	public void Job74_EndingTalkThenTheHeroFliesOffAndTheLevelEnds()
	{
		Play();
		var end = Make<AmeisenEnde>(Vector3.zero, typeof(BoxCollider), typeof(AudioSource));
		(end.anim1, end.anim2, end.bubble, end.bubbleHook) = (Animated("gate", "open").animation, Animated("friend", "fly").animation, Levels.bubblePrefab, Make("hook", Vector3.zero));
		end.anim2.gameObject.AddComponent<AudioSource>();
		// Entering the ending freezes the ball at (-448,102,0) and starts the dialogue.
		Trigger(end, ball);
		Assert.True(ball.rigidbody.isKinematic);
		Assert.Equal(new Vector3(-448, 102, 0), ball.transform.position);
		Until(() => Said == "Stop! You are not welcome here.", 3);
		Until(() => Said != null && Said.StartsWith("But my friends"), 4);
		Assert.True(Talking);
		// Return skips the rest. The camera's BallFollow is removed within 4 s, and the session
		// stops playing within the next 14 s.
		Host.Press("return");
		Until(() => !Camera.main.GetComponent<BallFollow>(), 4);
		Until(() => !gm.isPlaying, 14);
	}

	[Fact]
	public void Job75_CrystalFriendTalksReturnSkipsThenTheBallJumps()
	{
		Play();
		var sky = Camera.main.gameObject.AddComponent<Skybox>();
		var talk = Make<CrystalTalk>(Vector3.zero, typeof(BoxCollider));
		(talk.chatPos, talk.chatPartner, talk.bubble, talk.bubbleHook) = (Make("seat", new Vector3(5, 5, 0)).transform, Animated("friend", "talk"), Levels.bubblePrefab, Make("hook", Vector3.zero));
		// The skybox tint's red starts at 0.8.
		Assert.Equal(0.8f, sky.material.GetColor("_Tint").r);
		// The ball is set on the seat at (5,5) with the path hidden. After Return it is freed, the
		// path shows again, and the ball leaves with an upward speed between 9 and 10.
		Trigger(talk, ball);
		Assert.Equal(new Vector3(5, 5, 0), ball.transform.position);
		Assert.False(GameObject.Find("ShowPath"));
		Until(() => Said == "Hello Friend!", 2);
		Assert.True(Talking);
		Host.Press("return");
		Until(() => !ball.rigidbody.isKinematic, 3);
		Assert.True(GameObject.Find("ShowPath"));
		Assert.InRange(ball.rigidbody.velocity.y, 9, 10);
	}

	[Fact]
	public void Job76_UfoTalkRedSkyAndTheUfoSpeedsOff()
	{
		Play();
		var sky = Camera.main.gameObject.AddComponent<Skybox>();
		var spawn = Make<SpawnUFO>(Vector3.zero, typeof(BoxCollider), typeof(AudioSource));
		(spawn.chatPos, spawn.chatPartner, spawn.bubble, spawn.bubbleHook) = (Make("seat", new Vector3(5, 5, 0)).transform, Animated("friend", "talk"), Levels.bubblePrefab, Make("hook", Vector3.zero));
		spawn.ufo = Host.Prefab(() => Make<ufo>(Vector3.zero).gameObject);
		spawn.ufoPos = new Vector3(0, 30, 0);
		Trigger(spawn, ball);
		Until(() => Said == "What a nice day!", 2);
		Until(() => Said == "Space aliens are abducting our people!", 6);
		Host.Run(2);
		// Two seconds after the abduction line, the tint's blue is under 0.7. The saucer then
		// appears within 10 s and passes x = 10 within 1 s.
		Assert.True(sky.material.GetColor("_Tint").b < 0.7f);
		Until(() => GameObject.Find("ufo(Clone)"), 10);
		var saucer = GameObject.Find("ufo(Clone)").transform;
		Host.Run(1);
		Assert.True(saucer.position.x > 10);
		Until(() => !ball.rigidbody.isKinematic, 3);
	}

	[Fact]
	public void Job77_CapturedFriendThanksAndVanishes()
	{
		Play();
		var friend = Make<CapturedFriend>(Vector3.zero, typeof(AudioSource));
		friend.bubble = Levels.bubblePrefab;
		var sparks = Make("sparks", Vector3.zero, typeof(ParticleEmitter), typeof(SkinnedMeshRenderer));
		sparks.transform.parent = friend.transform;
		friend.SendMessage("DoActivateTrigger");
		// Timeline from activation: Thank you! by 2.02 s; minimum emission 100 by 4 s; mesh
		// renderer removed and maximum emission 0 by 6 s; friend destroyed by 8 s.
		Host.Run(2.02f);
		Assert.Equal("Thank you!", Said);
		Host.Run(2);
		Assert.Equal(100, sparks.particleEmitter.minEmission);
		Host.Run(2);
		Assert.False(sparks.GetComponent<SkinnedMeshRenderer>());
		Assert.Equal(0, sparks.particleEmitter.maxEmission);
		Host.Run(2);
		Assert.False(friend);
	}

	[Fact]
	public void Job78_ChildrenActiveWhileTheBallIsInside()
	{
		Play();
		var room = Make<ColliderActivate>(Vector3.zero, typeof(BoxCollider));
		var lamp = Make("lamp", Vector3.zero);
		lamp.transform.parent = room.transform;
		// The child starts inactive, is switched on while the ball is inside, and is switched off
		// again when it leaves.
		lamp.active = false;
		Trigger(room, ball);
		Assert.True(lamp.active);
		Trigger(room, ball, "OnTriggerExit");
		Assert.False(lamp.active);
	}

	[Fact]
	public void Job79_CreditsEndTheLevelWithMusicAndARandomEnd()
	{
		Play();
		var music = Make<CreditsMusic>(Vector3.zero, typeof(AudioSource));
		music.audio.clip = Levels.Sound("tune");
		var roll = Make<credits>(Vector3.zero, typeof(Animation));
		roll.animation.AddClip(Levels.Clip("roll", 1), "roll");
		Host.Frame();
		Assert.True(music.audio.isPlaying);
		// The credits end the session between 6.9 s and 7.1 s after the first frame. The end
		// screen then cheers and shows its first texture.
		Host.Run(6.9f);
		Assert.True(gm.isPlaying);
		Host.Run(0.2f);
		Assert.False(gm.isPlaying);
		var end = (GameObject)Object.Instantiate(Levels.endPrefab);
		Assert.True(end.animation.IsPlaying("cheer"));
		Assert.Same(end.GetComponent<levelend>().textures[0], end.renderer.material.mainTexture);
	}
}
