// Jobs 50 to 73: switches, animated and moving level objects, and the bosses.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Covers the level's trigger and switch components, animated and moving decoration, and the boss
/// encounters. Most tests build objects with Make or Animated, link them with Parent, and fire them
/// with Trigger or Host.Collide against the shared ball. Timed sequences are checked either just
/// past a clip's length or with Until, which waits up to a limit for a condition.
/// </summary>
public class SwitchTests : GameTest
{
	/// <summary>
	/// Parent puts the child under the parent's transform, building the hierarchies that components
	/// such as Kristallwesen, Tentakel and RattenBoss act on.
	/// </summary>
	static void Parent(GameObject child, GameObject parent) => child.transform.parent = parent.transform;

	[Fact]
	public void Job50_AnimationSwitchToggles()
	{
		Play();
		var target = Animated("target", "spin");
		target.animation.wrapMode = WrapMode.Loop;
		var toggle = Make<AnimationSwitch>(Vector3.zero, typeof(BoxCollider));
		toggle.animationObject = target;
		Trigger(toggle, ball);
		Assert.True(target.animation.isPlaying);
		// A second trigger stops the looping animation that the first one started.
		Trigger(toggle, ball);
		Assert.False(target.animation.isPlaying);
	}

	[Fact]
	public void Job51_ClipPlayerCrossfadesThenReturns()
	{
		Play();
		var target = Animated("target", "idle", "wave");
		target.animation.wrapMode = WrapMode.Loop;
		target.animation["wave"].wrapMode = WrapMode.Once;
		var player = Make<AnimationClipPlayer>(Vector3.zero, typeof(BoxCollider));
		player.animationObject = target;
		player.clipID = "wave";
		Trigger(player, ball);
		Assert.True(target.animation.IsPlaying("wave"));
		// After the one-second "wave" clip, the object crossfades back to "idle".
		Host.Run(1.02f);
		Assert.True(target.animation.IsPlaying("idle"));
	}

	[Fact]
	public void Job52_RemoveScriptRemovesItsTargetOnce()
	{
		Play();
		var remover = Make<RemoveScript>(Vector3.zero, typeof(BoxCollider), typeof(AudioSource));
		remover.audio.clip = Levels.Sound("pop");
		remover.target = Make("target", Vector3.zero);
		Trigger(remover, ball);
		Host.Frame();
		Assert.False(remover.target);
		Assert.True(remover.audio.isPlaying);
		remover.target = Make("next", Vector3.zero);
		// The remover acts only once: a new target assigned afterwards survives another trigger.
		Trigger(remover, ball);
		Host.Frame();
		Assert.True(remover.target);
	}

	[Fact]
	public void Job53_ParticleSwitchStopsTheEmission()
	{
		Play();
		var fountain = Make("fountain", Vector3.zero, typeof(ParticleEmitter)).particleEmitter;
		fountain.minEmission = fountain.maxEmission = 10;
		var off = Make<ParticleSwitch>(Vector3.zero, typeof(BoxCollider));
		off.target = fountain;
		Trigger(off, ball);
		Assert.Equal((0f, 0f), (fountain.minEmission, fountain.maxEmission));
	}

	[Fact]
	public void Job54_LightSwitchFadesTheFlickeringBallLight()
	{
		Play();
		var light = GameObject.Find("BallLight").light;
		// The ball light's range is stored so that the check after one frame can show it
		// flickering.
		float range = light.range;
		Host.Frame();
		Assert.NotEqual(range, light.range);
		Near(3, light.intensity, 0.8f);
		var off = Make<LightSwitch>(Vector3.zero, typeof(BoxCollider));
		off.onOff = false;
		Trigger(off, ball);
		// Switching the light off fades its intensity to 0 within 2.1 seconds.
		Host.Run(2.1f);
		Assert.Equal(0, light.intensity);
	}

	[Fact]
	public void Job55_CrystalsOpenWallsLiftTheDoubleSwitchAndReset()
	{
		Play();
		ChrystalSwitch Crystal()
		{
			var c = Make<ChrystalSwitch>(Vector3.zero, typeof(BoxCollider), typeof(MeshRenderer), typeof(MessageBox));
			// Each crystal gets its own material so that the colour change can be read back per
			// crystal.
			c.renderer.sharedMaterial = new Material();
			return c;
		}
		ChrystalSwitch on1 = Crystal(), on2 = Crystal(), off = Crystal();
		on1.switchWall = Make("wall", Vector3.zero);
		var door = Make<DoubleChrystalSwitch>(new Vector3(5, 0, 0));
		(door.on1, door.on2, door.off) = (on1, on2, off);
		// The crystal's MessageBox is marked as activated before the collision, and the reset
		// below clears it again.
		on1.GetComponent<MessageBox>().activated = true;
		Host.Collide(on1.gameObject, ball, Vector3.down);
		Host.Run(2.1f);
		Assert.False(on1.switchWall);
		Assert.Equal(Color.white.g, on1.renderer.sharedMaterial.GetColor("_Color").g, 1);
		// Only one of the two "on" crystals is lit, so the door is still at y 0.
		Assert.Equal(5, door.transform.position.y + 5);
		Host.Collide(on2.gameObject, ball, Vector3.down);
		Host.Frame();
		// With both "on" crystals lit, the door is lifted to y 1000.
		Assert.Equal(1000, door.transform.position.y);
		// CrystalReset clears both crystals, restores their dimmed colour (red 0.5), reactivates
		// the message box and lowers the door back to 0.
		Trigger(Make<CrystalReset>(Vector3.zero, typeof(BoxCollider)), ball);
		Host.Frame();
		Assert.False(on1.activated || on2.activated);
		Assert.Equal(0.5f, on1.renderer.sharedMaterial.GetColor("_Color").r);
		Assert.False(on1.GetComponent<MessageBox>().activated);
		Assert.Equal(0, door.transform.position.y);
	}

	[Fact]
	public void Job56_MessageBoxSpeaksOnce()
	{
		Play();
		var box = Make<MessageBox>(Vector3.zero, typeof(BoxCollider));
		box.multiMessage.strs = new[] { "Look up!", "Schau hoch!", "Regarde!" };
		Trigger(box, ball);
		Host.Frame();
		Assert.Equal("Look up!", Said);
		// Replacing the strings shows that the box does not speak again after its first trigger.
		box.multiMessage.strs = new[] { "Again", "Again", "Again" };
		Trigger(box, ball);
		Host.Frame();
		Assert.Equal("Look up!", Said);
	}

	[Fact]
	public void Job57_AnimationLoopReplays()
	{
		Play();
		var loop = Make<AnimationLoop>(Vector3.zero, typeof(Animation));
		loop.animation.AddClip(Levels.Clip("blink", 0.5f), "blink");
		// A 0.5-second clip with a loop time of 1 is idle at 0.7 seconds and replaying at 1.1.
		loop.loopTime = 1;
		Host.Run(0.7f);
		Assert.False(loop.animation.isPlaying);
		Host.Run(0.4f);
		Assert.True(loop.animation.isPlaying);
	}

	[Fact]
	public void Job58_AnimationSpeedSetsEveryState()
	{
		Play();
		var speed = Animated("sped", "a", "b").AddComponent<AnimationSpeed>();
		speed.speed = 2;
		speed.time = 0.5f;
		Host.Frame();
		Assert.All(speed.animation.Cast<AnimationState>(), s => Assert.Equal((2f, 0.5f), (s.speed, s.normalizedTime)));
	}

	[Fact]
	public void Job59_AnimatesOnlyWhileTheBallIsClose()
	{
		Play();
		var close = Animated("close", "wave").AddComponent<AnimateWhileClose>();
		close.animation.wrapMode = WrapMode.Loop;
		// Without a renderer, 10 units away is close enough to animate and 60 units is not.
		close.transform.position = ball.transform.position + new Vector3(10, 0, 0);
		Host.Frame();
		Assert.True(close.animation.isPlaying);
		close.transform.position += new Vector3(50, 0, 0);
		Host.Frame();
		Assert.False(close.animation.isPlaying);
		var statue = Animated("statue", "wave");
		// With a MeshRenderer the object is handled differently: it plays at the ball's position
		// and stops 1000 units away.
		statue.AddComponent<MeshRenderer>();
		statue.AddComponent<AnimateWhileClose>();
		statue.animation.wrapMode = WrapMode.Loop;
		statue.transform.position = ball.transform.position;
		Frames(2);
		Assert.True(statue.animation.isPlaying);
		statue.transform.position += new Vector3(1000, 0, 0);
		Host.Frame();
		Assert.False(statue.animation.isPlaying);
	}

	[Fact]
	public void Job60_CrystalBeingOpensItsParents()
	{
		Play();
		var top = Animated("top", "open", "idle0");
		var being = Animated("being", "shine", "idle").AddComponent<Kristallwesen>();
		Parent(being.gameObject, top);
		// Triggering the being plays "shine" on itself and "open" on its parent. After one second
		// both return to their idle clips.
		Trigger(being, ball);
		Assert.True(being.animation.IsPlaying("shine") && top.animation.IsPlaying("open"));
		Host.Run(1.02f);
		Assert.True(being.animation.IsPlaying("idle") && top.animation.IsPlaying("idle0"));
	}

	[Fact]
	public void Job61_TentacleOpensWaitsAndCloses()
	{
		Play();
		var body = Animated("body", "idle", "open", "close");
		body.AddComponent<AudioSource>();
		var arm = Make("arm", Vector3.zero);
		Parent(arm, body);
		// The tip sits two levels below the animated body (tip → arm → body).
		var tipObject = Make("tip", Vector3.zero, typeof(BoxCollider));
		Parent(tipObject, arm);
		var tip = tipObject.AddComponent<Tentakel>();
		Host.Collide(tip.gameObject, ball, Vector3.down);
		Assert.True(body.animation.IsPlaying("open"));
		// A collision 2 seconds after opening stops the body's animation. "close" follows after a
		// second, then "idle".
		Host.Run(2);
		Host.Collide(tip.gameObject, ball, Vector3.down);
		Assert.False(body.animation.isPlaying);
		Host.Run(1.02f);
		Assert.True(body.animation.IsPlaying("close"));
		Host.Run(1.02f);
		Assert.True(body.animation.IsPlaying("idle"));
	}

	[Fact]
	public void Job62_StomperSoundsWhenPassingItsMark()
	{
		Play();
		var stomper = Make<Stomper>(new Vector3(2, 1, 0), typeof(AudioSource));
		stomper.audio.clip = Levels.Sound("stomp");
		// The stomper at x 2 is silent. Moving it to x 0 passes the mark at x 1 and plays the
		// sound.
		stomper.soundX = 1;
		Host.Frame();
		Assert.False(stomper.audio.isPlaying);
		stomper.transform.position = new Vector3(0, -1, 0);
		Host.Frame();
		Assert.True(stomper.audio.isPlaying);
	}

	[Fact]
	public void Job63_DragonBreathesFireWhenTilted()
	{
		Play();
		var head = Make<DracheEmit>(Vector3.zero, typeof(ParticleEmitter), typeof(AudioSource));
		head.audio.clip = Levels.Sound("fire");
		// A tilt of 310° turns the fire and its sound on, and a tilt of 10° turns the fire off.
		head.transform.rotation = Quaternion.Euler(0, 0, 310);
		Host.Frame();
		Assert.True(head.particleEmitter.emit && head.audio.isPlaying);
		head.transform.rotation = Quaternion.Euler(0, 0, 10);
		Host.Frame();
		Assert.False(head.particleEmitter.emit);
	}

	[Fact]
	public void Job64_BeltTextureScrolls()
	{
		Play();
		var belt = Make<FliessbandUV>(Vector3.zero, typeof(MeshRenderer));
		Host.Run(1);
		// The texture offset moves at −0.1 per second, wrapped into the range 0 to 1.
		Near(Mathf.Repeat(-0.1f * Time.timeSinceLevelLoad, 1), belt.renderer.sharedMaterial.GetTextureOffset("_MainTex").x, 0.001f);
	}

	[Fact]
	public void Job65_ParticlesAreFlattened()
	{
		Play();
		var align = Make<AlignParticles>(Vector3.zero, typeof(ParticleEmitter));
		align.particleEmitter.particles = new[] { new Particle { position = new Vector3(1, 2, 3) } };
		Host.Frame();
		Assert.Equal(new Vector3(1, 2, 0), align.particleEmitter.particles[0].position);
	}

	[Fact]
	public void Job66_FixZKeepsDepthZero()
	{
		Play();
		var fix = Make<FixZ>(new Vector3(1, 2, 3));
		Host.Frame();
		Assert.Equal(new Vector3(1, 2, 0), fix.transform.position);
	}

	[Fact]
	public void Job67_CloudIgnoresItsSiblings()
	{
		Play();
		var group = Make("clouds", Vector3.zero);
		var other = Make("other", Vector3.zero, typeof(BoxCollider));
		var cloud = Make<WolkeNoColl>(Vector3.zero, typeof(BoxCollider));
		Parent(other, group);
		Parent(cloud.gameObject, group);
		Host.Frame();
		// The cloud ignores collisions with colliders that share its parent, but not with the
		// ball.
		Assert.True(Physics.GetIgnoreCollision(other.collider, cloud.collider));
		Assert.False(Physics.GetIgnoreCollision(ball.collider, cloud.collider));
	}

	[Fact]
	public void Job68_FarObjectsAreRemoved()
	{
		Play();
		// An object 61 units from the camera is removed; one 30 units away stays.
		var far = Make<RemoveWhenOutOfSight>(Camera.main.transform.position + new Vector3(61, 0, 0));
		var near = Make<RemoveWhenOutOfSight>(Camera.main.transform.position + new Vector3(30, 0, 0));
		Frames(2);
		Assert.False(far);
		Assert.True(near);
	}

	[Fact]
	public void Job69_RatBossDiesAfterItsHits()
	{
		Play();
		var root = Make("root", Vector3.zero);
		var body = Animated("body", "die", "hit");
		Parent(body, root);
		var part = Animated("part", "hit").AddComponent<RattenBoss>();
		part.gameObject.AddComponent<BoxCollider>();
		Parent(part.gameObject, body);
		part.hitCount = 2;
		// Each hit lowers `hitCount` and plays the part's hit clip. The second hit, 0.52 seconds
		// later, makes the body die, gives it a rigidbody and shakes the camera.
		Host.Collide(part.gameObject, ball, Vector3.down);
		Assert.Equal(1, part.hitCount);
		Assert.True(part.animation.isPlaying);
		Host.Run(0.52f);
		Host.Collide(part.gameObject, ball, Vector3.down);
		Assert.True(body.animation.IsPlaying("die"));
		Assert.True(body.rigidbody);
		var follow = Camera.main.GetComponent<BallFollow>();
		Assert.Equal(0.1f, follow.shake);
		// About 10 seconds later the shake is over and the part has been destroyed.
		Host.Run(10.02f);
		Assert.Equal(0, follow.shake);
		Assert.False(part);
	}

	[Fact]
	public void Job70_DragonFallsApartAfterItsTriggers()
	{
		Play();
		var dragon = Make<Drache>(Vector3.zero, typeof(BoxCollider), typeof(Animation));
		dragon.numTriggers = 2;
		dragon.destroyObj = Make("gate", Vector3.zero);
		var triggers = Enumerable.Range(0, 2).Select(i => Make<DrachenTrigger>(Vector3.zero, typeof(Rigidbody))).ToArray();
		// The triggers are held kinematic so that each one is released separately below.
		foreach (var t in triggers) t.rigidbody.isKinematic = true;
		Host.Frame();
		triggers[0].rigidbody.isKinematic = false;
		Frames(2);
		// Each released trigger lowers `numTriggers` by one.
		Assert.Equal(1, dragon.numTriggers);
		triggers[1].rigidbody.isKinematic = false;
		Frames(2);
		// At zero, the dragon loses its collider and animation, the gate object is destroyed, and
		// a rigidbody is left.
		Assert.False(dragon.collider || dragon.animation || dragon.destroyObj);
		Assert.True(dragon.rigidbody);
	}

	[Fact]
	public void Job71_CandyBossStrawberriesShieldAndAttack()
	{
		Play();
		var berry = Make<CandyStrawberry>(new Vector3(0, 20, 0), typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource));
		berry.rigidbody.isKinematic = true;
		var shield = Make<Candyshield>(Vector3.zero, typeof(BoxCollider), typeof(MeshRenderer));
		shield.hitCount = 1;
		var boss = Make("boss", new Vector3(-400, 0, 0));
		var attack = Make<CandyBossAttack>(Vector3.zero, typeof(Rigidbody));
		attack.rigidbody.isKinematic = true;
		attack.boss = boss.transform;
		Frames(2);
		// The strawberry bobs around y 20 with an amplitude of 0.5 at a rate of 6 radians per
		// second.
		Near(20 + Mathf.Sin(Time.time * 6) * 0.5f, berry.transform.position.y);
		// A hit from the ball releases the strawberry so that it can fall.
		Host.Collide(berry.gameObject, ball, Vector3.down);
		Assert.False(berry.rigidbody.isKinematic);
		// A strawberry striking the shield removes its last hit.
		Host.Collide(shield.gameObject, berry.gameObject, Vector3.down);
		Assert.Equal(0, shield.hitCount);
		// The boss moving from x −400 to x −450 starts a camera shake. About 0.6 seconds later the
		// attack body is released.
		boss.transform.position = new Vector3(-450, 0, 0);
		Host.Frame();
		Assert.Equal(0.1f, Camera.main.GetComponent<BallFollow>().shake);
		Host.Run(0.62f);
		Assert.False(attack.rigidbody.isKinematic);
		// The attack ends the game, and a few seconds later the strawberry is held again at its
		// start height.
		Host.Run(4.6f);
		Assert.False(gm.isPlaying);
		Host.Run(3);
		Assert.True(berry.rigidbody.isKinematic);
		Assert.Equal(20, berry.transform.position.y, 0);
	}

	[Fact]
	public void Job72_AcidStartsRising()
	{
		Play();
		var acid = Make<Saeure>(Vector3.zero);
		acid.enabled = false;
		Trigger(Make<SaeureActivate>(Vector3.zero, typeof(BoxCollider)), ball);
		Assert.True(acid.enabled);
		// One second after activation the acid has risen about one unit and the warning line has
		// been spoken.
		Host.Run(1);
		Assert.Equal("I'd better hurry!", Said);
		Near(1, acid.transform.position.y, 0.03f);
	}

	[Fact]
	public void Job73_BossFightInThreeStages()
	{
		Play();
		// Each stage object carries the opening clips that BossTrigger plays, using the clip names
		// exactly as the component expects them.
		GameObject Stage(string name) => Animated(name, "weaopn1open", "open2", "open3");
		var boss = Animated("boss", "weaopn1open", "fire1", "open2", "fire2", "open3");
		boss.AddComponent<AudioSource>();
		Parent(Make("hull", Vector3.zero, typeof(MeshCollider)), boss);
		var fight = Make<BossTrigger>(Vector3.zero, typeof(BoxCollider));
		(fight.boss, fight.bossring, fight.bossgear, fight.vilian) = (boss, Animated("ring", "open"), Animated("gear", "gear", "open"), Animated("villain", "idle", "move"));
		(fight.stage1A, fight.stage1B, fight.stage1C, fight.stage2A, fight.stage2B, fight.stage3) = (Stage("1A"), Stage("1B"), Stage("1C"), Stage("2A"), Stage("2B"), Stage("3"));
		(fight.weapon1, fight.weapon2, fight.weapon3, fight.lvl) = (Make("w1", Vector3.zero), Animated("w2", "fire"), Make("w3", Vector3.zero), Make("lvl", Vector3.zero));
		(fight.ringCollider, fight.bubbleHook, fight.bosspos, fight.bubble) = (Make("ringCollider", Vector3.zero), Make("hook", Vector3.zero), boss.transform, Levels.bubblePrefab);
		fight.explosion = Host.Prefab(() => Make("explosion", Vector3.zero));
		fight.ringCollider.active = fight.weapon2.active = false;
		var panel = Animated("panel", "buttons1", "buttons2", "buttons3");
		var holder = panel;
		// The buttons are nested three frames below the panel, so the panel's button clips are
		// found further up the hierarchy.
		for (int i = 0; i < 3; i++) { var next = Make("frame", Vector3.zero); Parent(next, holder); holder = next; }
		var buttons = Enumerable.Range(0, 6).Select(i => Make<Stage1>(Vector3.zero, typeof(BoxCollider))).ToArray();
		for (int i = 0; i < 6; i++) { buttons[i].id = i; Parent(buttons[i].gameObject, holder); }
		// The container watches button 0 and is removed once that trigger is gone.
		var container = Make<box>(Vector3.zero);
		container.triggers = new[] { buttons[0].gameObject };
		Host.Frame();
		Trigger(fight, ball);
		// The fight runs as a timed script: dialogue, the villain leaving, then the ring collider
		// activating. Each Until waits up to the given number of seconds.
		Until(() => Said == "Finally, we've met.", 2);
		Assert.True(ball.GetComponent<Ball>().character.animation.IsPlaying("talk"));
		Until(() => Said == "You will perish and die!", 4);
		Until(() => fight.ringCollider.active, 6);
		Assert.False(fight.vilian);
		// Pressing buttons 0–2 plays "buttons1" and moves on from weapon 1 to weapon 2. Buttons
		// 3–4 remove weapon 2, and button 5 finishes the boss and the game.
		foreach (var i in new[] { 0, 1, 2 }) Host.Collide(buttons[i].gameObject, ball, Vector3.down);
		Assert.True(panel.animation.IsPlaying("buttons1"));
		Until(() => !fight.weapon1 && fight.weapon2.active, 8);
		Destroy(buttons[0].gameObject, container);
		foreach (var i in new[] { 3, 4 }) Host.Collide(buttons[i].gameObject, ball, Vector3.down);
		Until(() => !fight.weapon2, 8);
		Host.Collide(buttons[5].gameObject, ball, Vector3.down);
		Until(() => !fight.boss, 12);
		Until(() => !gm.isPlaying, 3);
	}

	/// <summary>
	/// Destroys a watched trigger and checks that its container has been removed within two frames.
	/// </summary>
	static void Destroy(GameObject trigger, box container)
	{
		Object.Destroy(trigger);
		Frames(2);
		Assert.False(container);
	}
}
