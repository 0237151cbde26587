// Jobs 25 to 49: level objects that push, hold, hurt, kill, finish or break.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Covers the level objects that push, hold, hurt, kill, finish or break things, each on a freshly
/// started level 1. Forces are measured with Push from the shared base: it takes the change in
/// velocity over one frame, divides by the frame time and subtracts gravity. That gives the extra
/// acceleration an object put on the ball. Other tests fire triggers or collisions, run timed
/// frames and check the ball's script, kinematic state, energy, lives, speech and which objects
/// survive.
/// </summary>
public class LevelTests : GameTest
{
	/// <summary>
	/// The ball's own controller, whose enabled flag the hold and tube tests read.
	/// </summary>
	Ball Script => ball.GetComponent<Ball>();

	[Fact]
	public void Job25_AccelrateAcceleratesOnlyTheBall()
	{
		Play();
		var accel = Make<Accelrate>(Vector3.zero, typeof(BoxCollider));
		accel.accel = new Vector3(0, 10, 0);
		// The ball gains about 10 upward from accel (0,10,0).
		Near(10, Push(() => Trigger(accel, ball, "OnTriggerStay")).y, 0.05f);
		var box = Make("box", Vector3.zero, typeof(Rigidbody), typeof(BoxCollider));
		// A plain rigidbody in the same zone gets only one frame of gravity, -9.81 × 0.02 =
		// -0.1962.
		Trigger(accel, box, "OnTriggerStay");
		Host.Frame();
		Near(-9.81f * 0.02f, box.rigidbody.velocity.y, 0.001f);
	}

	[Fact]
	public void Job26_VentilatorPushesByInverseDistance()
	{
		Play();
		var fan = Make<Ventilator>(Vector3.zero, typeof(BoxCollider));
		fan.dir = new Vector3(0, 20, 0);
		ball.transform.position = new Vector3(0, 10, 0);
		// dir (0,20,0) at distance 10 gives 20 / 10 = 2 upward.
		Near(2, Push(() => Trigger(fan, ball, "OnTriggerStay")).y, 0.05f);
	}

	[Fact]
	public void Job27_BlackHolePullsWithinCutOff()
	{
		Play();
		Make<BlackHole>(new Vector3(0, 12, 0));
		Host.Frame();
		ball.transform.position = new Vector3(0, 10, 0);
		// With the hole 2 units above the ball, the ball is pulled upward by about 2.5.
		Near(2.5f, Push(() => { }).y, 0.1f);
	}

	[Fact]
	public void Job28_CloudDampsTheVelocity()
	{
		Play();
		var cloud = Make<Cloud>(Vector3.zero, typeof(BoxCollider));
		ball.rigidbody.velocity = new Vector3(0, -1, 0);
		// A downward velocity of 1 meets an upward push of about 100.
		Near(100, Push(() => Trigger(cloud, ball, "OnTriggerStay")).y, 0.1f);
	}

	[Fact]
	public void Job29_ConveyorPushesTowardItsSpeed()
	{
		Play();
		var belt = Make<Conveyor>(Vector3.zero, typeof(BoxCollider));
		ball.rigidbody.velocity = Vector3.zero;
		// From rest, the belt's contact pushes the ball by about 10 along x.
		Near(10, Push(() => Host.Collide(belt.gameObject, ball, Vector3.down, "OnCollisionStay")).x, 0.1f);
	}

	[Fact]
	public void Job30_StoneSlowsTheBallAlongItsMesh()
	{
		Play();
		var stone = Make<Beschleunigungsstein>(Vector3.zero, typeof(BoxCollider), typeof(MeshFilter));
		// A two-vertex mesh along +x from 0 to 2; the contact slows the ball by about 50 along x.
		stone.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(2, 0, 0) } };
		Near(-50, Push(() => Host.Collide(stone.gameObject, ball, Vector3.down, "OnCollisionStay")).x, 1);
	}

	[Fact]
	public void Job31_BouncerThrowsTheBallOffItsSurface()
	{
		Play();
		var bouncer = Make<Bouncer>(new Vector3(0, 5, 0), typeof(BoxCollider), typeof(ParticleEmitter), typeof(Animation), typeof(AudioSource));
		bouncer.animation.AddClip(Levels.Clip("bump", 1), "bump");
		bouncer.audio.clip = Levels.Sound("boing");
		bouncer.animObject = Make("anim", Vector3.zero, typeof(Animation));
		bouncer.animObject.animation.AddClip(Levels.Clip("splash", 1), "splash");
		ball.rigidbody.velocity = new Vector3(1, -5, 0);
		Host.Collide(bouncer.gameObject, ball, Vector3.down);
		// Velocity (1,-5,0) becomes (1,20,0): x is kept and y is replaced by 20. The hit emits 80
		// particles and plays the clip, sound and splash at the bouncer's position.
		Assert.Equal(new Vector3(1, 20, 0), ball.rigidbody.velocity);
		Assert.Equal(80, bouncer.particleEmitter.emitted);
		Assert.True(bouncer.animation.isPlaying && bouncer.audio.isPlaying && bouncer.animObject.animation.isPlaying);
		Assert.Equal(bouncer.transform.position, bouncer.animObject.transform.position);
	}

	[Fact]
	public void Job32_DirectionalBouncerAddsItsVelocity()
	{
		Play();
		var bouncer = Make<DirectionalBouncer>(Vector3.zero, typeof(BoxCollider), typeof(ParticleEmitter), typeof(Animation));
		bouncer.animation.AddClip(Levels.Clip("bump", 1), "bump");
		bouncer.velo = new Vector3(5, 5, 0);
		ball.rigidbody.velocity = new Vector3(1, -5, 0);
		Host.Collide(bouncer.gameObject, ball, Vector3.down);
		// (1,-5,0) plus the bouncer's (5,5,0) gives (6,0,0).
		Assert.Equal(new Vector3(6, 0, 0), ball.rigidbody.velocity);
		Assert.Equal(80, bouncer.particleEmitter.emitted);
		Assert.True(bouncer.animation.isPlaying);
	}

	[Fact]
	public void Job33_TubeDrivesTheBallAndSinks()
	{
		Play();
		var tube = Make<Beschleunigungsrohr>(Vector3.zero, typeof(BoxCollider));
		ball.transform.position = new Vector3(3, 5, 0);
		Host.Collide(tube.gameObject, ball, -Vector3.right);
		Host.Frame();
		// With the ball 5 units off the tube's axis, the next frame sets its y velocity to -20/5 =
		// -4, plus one frame of gravity: -4.1962.
		Near(-20 / 5f - 9.81f * 0.02f, ball.rigidbody.velocity.y);
	}

	[Fact]
	public void Job34_RingTubeCarriesThenEjectsTheBall()
	{
		Play();
		var tube = Make<Beschleunigungsrohr2>(Vector3.zero, typeof(BoxCollider), typeof(MeshFilter));
		// Sixty vertices in ten rings of six: x = i / 6 with integer division, so 0 to 9, and y =
		// (i mod 6) × 0.1, so 0 to 0.5.
		tube.GetComponent<MeshFilter>().mesh = new Mesh { vertices = Enumerable.Range(0, 60).Select(i => new Vector3(i / 6, i % 6 * 0.1f, 0)).ToArray() };
		tube.startPos = 1;
		tube.v = 50;
		tube.ejectVelo = new Vector3(0, 10, 0);
		// Entering the tube disables the ball's script and hides the path. One frame later the
		// ball lies inside the mesh's range, and within 0.5 s it is ejected upward at 9 to 10.
		Trigger(tube, ball);
		Assert.False(Script.enabled);
		Assert.False(GameObject.Find("ShowPath"));
		Host.Frame();
		Assert.InRange(ball.transform.position.x, 0, 9);
		Assert.InRange(ball.transform.position.y, 0, 0.5f);
		Until(() => Script.enabled, 0.5f);
		Assert.True(GameObject.Find("ShowPath"));
		Assert.InRange(ball.rigidbody.velocity.y, 9, 10);
		var back = Make<Beschleunigungsrohr2>(Vector3.zero, typeof(BoxCollider), typeof(MeshFilter));
		back.GetComponent<MeshFilter>().mesh = tube.GetComponent<MeshFilter>().mesh;
		back.startPos = 1;
		back.v = 50;
		back.reverse = true;
		// Running in reverse, the ball starts with x in 1 to 2 and leaves with x in 7 to 8.
		Trigger(back, ball);
		Host.Frame();
		Assert.InRange(ball.transform.position.x, 1, 2);
		Until(() => Script.enabled, 0.5f);
		Assert.InRange(ball.transform.position.x, 7, 8);
	}

	[Fact]
	public void Job35_HoldReleaseAndReleaseWhileTouching()
	{
		Play();
		Trigger(Make<BallRelease>(Vector3.zero, typeof(BoxCollider)), ball);
		Assert.False(Script.enabled);
		Trigger(Make<BallHold>(Vector3.zero, typeof(BoxCollider)), ball);
		Assert.True(Script.enabled);
		var touch = Make<BallReleaseWhileTouching>(Vector3.zero, typeof(BoxCollider));
		Host.Frame();
		// A collision disables the ball's script for between 0.44 s and 0.54 s; a trigger stay
		// does so for between 0.16 s and 0.22 s.
		Host.Collide(touch.gameObject, ball, Vector3.down);
		Host.Run(0.44f);
		Assert.False(Script.enabled);
		Host.Run(0.1f);
		Assert.True(Script.enabled);
		Trigger(touch, ball, "OnTriggerStay");
		Host.Run(0.16f);
		Assert.False(Script.enabled);
		Host.Run(0.06f);
		Assert.True(Script.enabled);
	}

	[Fact]
	public void Job36_DamageObjectHurtsOnCollisionAndParticles()
	{
		Play();
		var damage = Make<DamageObject>(Vector3.zero, typeof(BoxCollider), typeof(Animation), typeof(AudioSource));
		damage.animation.AddClip(Levels.Clip("snap", 1), "snap");
		damage.audio.clip = Levels.Sound("snap");
		damage.animate = damage.playAudio = true;
		// The bite lowers energy to 3 and plays the clip and sound. After 1.1 s, a particle hit
		// lowers it to 2.
		Host.Collide(damage.gameObject, ball, Vector3.down);
		Assert.Equal(3, gm.energy);
		Assert.True(damage.animation.isPlaying && damage.audio.isPlaying);
		Host.Run(1.1f);
		Host.Send(damage.gameObject, "OnParticleCollision", ball);
		Assert.Equal(2, gm.energy);
	}

	[Fact]
	public void Job37_KillObjectKillsTheBallAndBurnsOtherThings()
	{
		Play();
		var kill = Make<KillObject>(Vector3.zero, typeof(BoxCollider));
		var thing = Make<KillBurn>(Vector3.zero, typeof(BoxCollider), typeof(ParticleEmitter));
		Host.Frame();
		// The kill zone takes the collider off a burnable thing. For the ball, it says Oh, no!!!
		// and destroys the ball within 0.1 s.
		Trigger(kill, thing.gameObject);
		Host.Frame();
		Assert.False(thing.collider);
		Trigger(kill, ball);
		Host.Frame();
		Assert.Equal("Oh, no!!!", Said);
		Host.Run(0.1f);
		Assert.False(ball);
	}

	[Fact]
	public void Job38_PressKillsOnlyBetweenItsLimits()
	{
		Play();
		var press = Make<PressDamage>(Vector3.zero, typeof(BoxCollider));
		press.press = Make("press", new Vector3(0, 5, 0)).transform;
		press.minY = -1;
		press.maxY = 1;
		// Two lives, so the kill below costs one and the session keeps going.
		gm.numLives[0] = 2;
		// With the press at y 5, outside minY -1 to maxY 1, the ball survives; at y 0 it dies with
		// Oh, No!!!.
		Trigger(press, ball, "OnTriggerStay");
		Host.Run(0.1f);
		Assert.True(ball);
		press.press.position = Vector3.zero;
		Trigger(press, ball, "OnTriggerStay");
		Host.Frame();
		Assert.Equal("Oh, No!!!", Said);
		// A further stay during the death costs no extra life: after 2.1 s one life remains and
		// play goes on.
		Trigger(press, ball, "OnTriggerStay");
		Host.Run(2.1f);
		Assert.Equal(1, gm.numLives[0]);
		Assert.True(gm.isPlaying);
	}

	[Fact]
	public void Job39_WegeKillsOnADepthContact()
	{
		Play();
		var wege = Make<WegeKill>(Vector3.zero, typeof(BoxCollider));
		// A contact along y leaves the ball alive; one along the depth axis kills it.
		Host.Collide(wege.gameObject, ball, Vector3.down);
		Host.Run(0.1f);
		Assert.True(ball);
		Host.Collide(wege.gameObject, ball, Vector3.forward);
		Host.Frame();
		Assert.Equal("Oh, no!!!", Said);
	}

	[Fact]
	public void Job40_MixerBlendsTheBall()
	{
		Play();
		var root = Make("mixer", Vector3.zero, typeof(Animation));
		root.animation.AddClip(Levels.Clip("spin", 1), "spin");
		var holder = Make("holder", Vector3.zero);
		holder.transform.parent = root.transform;
		// Two inactive parts under the holder, beside the mixer. 2.1 s after the trigger,
		// pCylinder295 is active and the root's spin plays.
		foreach (var name in new[] { "pCylinder295", "pCylinder296" })
		{
			var part = Make(name, Vector3.zero);
			part.transform.parent = holder.transform;
			part.active = false;
		}
		var mixer = Make<Mixer>(Vector3.zero, typeof(BoxCollider), typeof(AudioSource), typeof(ParticleEmitter));
		mixer.transform.parent = holder.transform;
		Trigger(mixer, ball);
		Host.Frame();
		Assert.Equal("Will it blend?\nThat is the\nquestion.", Said);
		// The ball is frozen and its script disabled while the mixer speaks, and the second line
		// follows within 3 s.
		Assert.True(ball.rigidbody.isKinematic && !Script.enabled);
		Host.Run(2.1f);
		Assert.True(holder.transform.Find("pCylinder295").gameObject.active);
		Assert.True(root.animation.isPlaying);
		Until(() => Said == "Yes, it blends!", 3);
	}

	[Fact]
	public void Job41_KillTriggerBurnsTheParent()
	{
		Play();
		var parent = Make<KillBurn>(Vector3.zero, typeof(BoxCollider), typeof(HingeJoint));
		var flames = Make("flames", Vector3.zero, typeof(ParticleEmitter));
		flames.transform.parent = parent.transform;
		var child = Make<KillParent>(Vector3.zero);
		child.transform.parent = parent.transform;
		// KillTrigger on the child burns its KillBurn parent. The collider goes and the flames
		// emit at a minimum of 200.
		child.SendMessage("KillTrigger");
		Host.Frame();
		Assert.False(parent.collider);
		Assert.True(flames.particleEmitter.emit);
		Assert.Equal(200, flames.particleEmitter.minEmission);
		Host.Run(0.5f);
		// By 0.5 s the hinge is gone and the parent falls below y 0 as a free body; 3 s later it
		// is destroyed.
		Assert.False(parent.GetComponent<HingeJoint>());
		Assert.False(parent.rigidbody.isKinematic);
		Assert.True(parent.transform.position.y < 0);
		Host.Run(3);
		Assert.False(parent);
	}

	[Fact]
	public void Job42_GoalFinishesTheLevel()
	{
		Play();
		// The Goal in level 1 says Yippieh! and ends play within 0.2 s.
		Trigger(GameObject.Find("Goal").GetComponent<GoalTrigger>(), ball);
		Host.Frame();
		Assert.StartsWith("Yippieh!", Said);
		Host.Run(0.2f);
		Assert.False(gm.isPlaying);
	}

	[Fact]
	public void Job43_SwitchOpensTheGateAndTheGateThrowsTheBallOut()
	{
		Play();
		var gate = Make<Tor>(new Vector3(0, 20, 0), typeof(BoxCollider), typeof(Animation));
		gate.animation.AddClip(Levels.Clip("open", 1), "open");
		gate.animation.AddClip(Levels.Clip("close", 1), "close");
		var button = Make<TorSwitch>(Vector3.zero, typeof(BoxCollider));
		button.tor = gate;
		Host.Frame();
		// Pressing the switch opens the gate and turns its collider into a trigger.
		Host.Collide(button.gameObject, ball, Vector3.down);
		Assert.True(gate.animation.IsPlaying("open"));
		Assert.True(gate.collider.isTrigger);
		Trigger(gate, ball);
		// The ball is held 10 above the gate. After 4.55 s it is thrown out with a velocity near
		// (-10,20,0).
		Assert.Equal(new Vector3(0, 30, 0), ball.transform.position);
		Assert.True(ball.rigidbody.isKinematic);
		Host.Run(4.55f);
		Assert.False(ball.rigidbody.isKinematic);
		Near(0, (new Vector3(-10, 20, 0) - ball.rigidbody.velocity).magnitude, 1);
	}

	[Fact]
	public void Job44_TransportBeamsTheBall()
	{
		Play();
		var beam = Make<Transport>(new Vector3(3, 0, 0), typeof(BoxCollider), typeof(ParticleEmitter));
		beam.target = new Vector3(50, 5, 0);
		// The beam emits at a minimum of 600, holds the ball at its own x of 3, and after 2.02 s
		// sets it at the target's x of 50.
		Trigger(beam, ball);
		Assert.Equal(600, beam.particleEmitter.minEmission);
		Assert.Equal(3, ball.transform.position.x);
		Assert.True(ball.rigidbody.isKinematic);
		Host.Run(2.02f);
		Assert.Equal(50, ball.transform.position.x);
		Assert.False(ball.rigidbody.isKinematic);
	}

	[Fact]
	public void Job45_DestructorFallsAndIsGoneThenBlocks()
	{
		Play();
		var first = Make<CollideDestructor>(Vector3.zero, typeof(BoxCollider), typeof(Rigidbody));
		first.rigidbody.isKinematic = true;
		first.randomForce = true;
		// The first hit starts a block of 1 s, held in the static blockTime that the shared
		// constructor resets before every test.
		first.block = 1;
		var second = Make<CollideDestructor>(Vector3.zero, typeof(BoxCollider));
		Host.Collide(first.gameObject, ball, Vector3.down);
		Assert.False(first.rigidbody.isKinematic);
		// Within that second, the second destructor survives a hit while the first is destroyed;
		// after it, the same hit destroys the second.
		Host.Collide(second.gameObject, ball, Vector3.down);
		Host.Frame();
		Assert.False(first);
		Assert.True(second);
		Host.Run(1);
		Host.Collide(second.gameObject, ball, Vector3.down);
		Host.Frame();
		Assert.False(second);
	}

	[Fact]
	public void Job46_CollideParticlesEmitBySpeedWhereHit()
	{
		Play();
		var sparks = Make<CollideParticles>(Vector3.zero, typeof(BoxCollider), typeof(ParticleEmitter));
		Host.Frame();
		ball.rigidbody.velocity = new Vector3(0, -10, 0);
		// Speed 10 emits 10 particles at the ball's position; a contact at (1,2,0) moves the
		// emitter there and emits 10 more.
		Trigger(sparks, ball);
		Assert.Equal(10, sparks.particleEmitter.emitted);
		Assert.Equal(ball.transform.position, sparks.transform.position);
		Host.Collide(sparks.gameObject, ball, Vector3.down, point: new Vector3(1, 2, 0));
		Assert.Equal(20, sparks.particleEmitter.emitted);
		Assert.Equal(new Vector3(1, 2, 0), sparks.transform.position);
	}

	[Fact]
	public void Job47_GlassKnocksAndBreaks()
	{
		Play();
		var glass = Make<Glass>(new Vector3(0, 5, 0), typeof(BoxCollider), typeof(AudioSource));
		glass.klong = Levels.Sound("klong");
		glass.klirr = Levels.Sound("klirr");
		// A knock at 0.5 stays silent, and one at 3 plays klong.
		ball.rigidbody.velocity = new Vector3(0, -0.5f, 0);
		Host.Collide(glass.gameObject, ball, Vector3.down);
		Assert.False(glass.audio.isPlaying);
		ball.rigidbody.velocity = new Vector3(0, -3, 0);
		Host.Collide(glass.gameObject, ball, Vector3.down);
		Assert.Same(glass.klong, glass.audio.clip);
		Assert.True(glass.audio.isPlaying);
		// Moving the glass down to the origin makes it play klirr and be destroyed within one
		// frame.
		glass.transform.position = Vector3.zero;
		Host.Frame();
		Assert.Same(glass.klirr, glass.audio.clip);
		Assert.False(glass);
	}

	[Fact]
	public void Job48_BonBonDropsACoinAndBursts()
	{
		Play();
		var group = Make("candies", Vector3.zero);
		var trail = Make("trail", Vector3.zero, typeof(ParticleEmitter));
		trail.transform.parent = group.transform;
		var bonbon = Make<BonBon>(new Vector3(2, 3, 0), typeof(BoxCollider), typeof(MeshRenderer));
		bonbon.transform.parent = group.transform;
		bonbon.coin = Levels.coinPrefab;
		// The hit leaves a coin at the candy's position, takes its collider and renderer, and
		// makes the sibling trail emit 250 particles. The candy is destroyed within 3 s.
		Host.Collide(bonbon.gameObject, ball, Vector3.down);
		Host.Frame();
		Assert.Contains(Object.FindObjectsOfType(typeof(Pickup)), p => p.transform().position == new Vector3(2, 3, 0));
		Assert.False(bonbon.collider || bonbon.renderer);
		Assert.Equal(250, trail.particleEmitter.emitted);
		Host.Run(3);
		Assert.False(bonbon);
	}

	[Fact]
	public void Job49_SuperCoinBurstsIntoARing()
	{
		Play();
		var super = Make<SuperCoin>(new Vector3(0, 30, 0), typeof(BoxCollider), typeof(Light));
		super.numPickups = 4;
		super.pickupPrefab = Host.Prefab(() => Make("piece", Vector3.zero, typeof(Rigidbody), typeof(Pickup)));
		Trigger(super, ball);
		Host.Run(0.2f);
		var pieces = Object.FindObjectsOfType(typeof(Pickup)).Where(p => p.name == "piece(Clone)").Select(p => ((Component)p).transform.position - super.transform.position).ToArray();
		Assert.Equal(4, pieces.Length);
		// With numPickups 4, the pieces fly out along up, right, down and left, each within 0.1 of
		// its direction.
		foreach (var ray in new[] { Vector3.up, Vector3.right, Vector3.down, -Vector3.right })
			Assert.Contains(pieces, p => (p.normalized - ray).magnitude < 0.1f);
		Host.Run(1);
		// 1.2 s in, the light's intensity lies between 0.1 and 1.9; 3 s later the coin is gone.
		Assert.InRange(super.light.intensity, 0.1f, 1.9f);
		Host.Run(3);
		Assert.False(super);
	}
}
