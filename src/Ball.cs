/*
 * Drives the player ball. It records contact state from Unity's collision callbacks, plays impact
 * sounds and looping roll sounds whose volume follows the contact speed, and keeps the body on the
 * z = 0 plane every frame. OnCollisionEnter and OnCollisionStay set a private flag that Update
 * copies into coll and then clears, so coll tells whether a contact callback ran since the
 * previous Update; ShowPath reads it. When the ball stays in contact and nearly still for over a
 * second, Update calls Jump. Say replaces any existing Bubble with a new one, and Hurt uses Say.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

[Serializable]
public class Ball : MonoBehaviour
{
    /// <summary>
    /// Prefab that Say instantiates for each speech bubble; it needs a Bubble component.
    /// </summary>
    public UnityEngine.GameObject bubble;
    /// <summary>
    /// True when a collision callback fired since the previous Update; only Update writes it,
    /// copying collthisframe.
    /// </summary>
    public bool coll;
    /// <summary>
    /// Set by OnCollisionEnter and OnCollisionStay, then consumed and cleared by Update.
    /// </summary>
    private bool collthisframe;
    /// <summary>
    /// Point and normal of the first contact of the most recent collision callback.
    /// </summary>
    public UnityEngine.Vector3 collPoint;
    public UnityEngine.Vector3 collNormal;
    /// <summary>
    /// Seconds spent touching something while nearly stationary; Update jumps once this passes 1.
    /// </summary>
    private float idleTime;
    /// <summary>
    /// Stays null when the scene has no object named BloodParticles; Hurt checks for that before
    /// emitting.
    /// </summary>
    private UnityEngine.ParticleEmitter bloodParticles;
    public UnityEngine.AudioClip hurtSound;
    public UnityEngine.AudioClip goSound;
    public UnityEngine.AudioClip hitSound;
    public UnityEngine.AudioClip jumpSound;
    /// <summary>
    /// Update toggles this every frame, so an object named InvincibleSphere must exist once Start
    /// has run.
    /// </summary>
    private UnityEngine.GameObject invincibleSphere;
    /// <summary>
    /// Start overwrites any assigned value with the object named mainchar_ani.
    /// </summary>
    public UnityEngine.GameObject character;
    /// <summary>
    /// True while the looping roll clip started in OnCollisionStay holds the AudioSource;
    /// OnCollisionExit stops it and clears this.
    /// </summary>
    private bool rollSoundPlaying;

    public Ball()
    {
        this.coll = false;
        this.collthisframe = false;
        this.idleTime = 0.0F;
        this.rollSoundPlaying = false;
    }

    public virtual void Start()
    {
        // The blood emitter is optional and is cached only if its object exists.
        if (UnityEngine.GameObject.Find("BloodParticles") != null)
            this.bloodParticles = UnityEngine.GameObject.Find("BloodParticles").particleEmitter;
        this.invincibleSphere = UnityEngine.GameObject.Find("InvincibleSphere");
        this.character = UnityEngine.GameObject.Find("mainchar_ani");
        this.audio.clip = this.goSound;
        this.audio.Play();
        this.audio.volume = 1;
    }

    /// <summary>
    /// Coroutine, so it has to be run through StartCoroutine. It loops "talk" for sec seconds, then
    /// stops all animations and sets the wrap mode back to Once.
    /// </summary>
    public virtual System.Collections.IEnumerator Talk(float sec)
    {
        this.character.animation.Play("talk");
        this.character.animation.wrapMode = UnityEngine.WrapMode.Loop;
        yield return new UnityEngine.WaitForSeconds(sec);
        this.character.animation.Stop();
        this.character.animation.wrapMode = UnityEngine.WrapMode.Once;
    }

    /// <summary>
    /// Snaps the ball to a fixed 180° yaw and adds 10 to the vertical velocity, keeping the
    /// horizontal motion; for example, a y velocity of -2 becomes 8.
    /// </summary>
    public virtual void Jump()
    {
        this.transform.rotation = UnityEngine.Quaternion.Euler(0, 180, 0);
        UnityEngine.Vector3 velocity = this.rigidbody.velocity;
        velocity.y = this.rigidbody.velocity.y + 10.0F;
        this.rigidbody.velocity = velocity;
        this.character.animation.Play();
        this.audio.clip = this.jumpSound;
        this.audio.Play();
        this.audio.volume = 1;
    }

    public virtual void OnCollisionStay(UnityEngine.Collision collision)
    {
        this.collthisframe = true;
        this.collPoint = collision.contacts[0].point;
        this.collNormal = collision.contacts[0].normal;
        object objectSoundSurface = UnityRuntimeServices.Invoke(collision.collider, "GetComponent", new object[] { typeof(ObjectSoundSurface)}, typeof(UnityEngine.MonoBehaviour));
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(objectSoundSurface, null) && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetProperty(objectSoundSurface, "rollSound"), null))
        {
            // The tangent is the contact normal crossed with forward, which is the in-plane
            // direction along the surface; a normal of (0,1,0) gives (1,0,0).
            UnityEngine.Vector3 tangentVelocity = UnityEngine.Vector3.Cross(collision.contacts[0].normal, UnityEngine.Vector3.forward).normalized;
            float velo = UnityEngine.Mathf.Abs(UnityEngine.Vector3.Dot(collision.relativeVelocity, tangentVelocity));
            // Maps the sliding speed onto the surface's roll range as (speed - min) / (max - min).
            // With min 1 and max 5, a speed of 3 gives 0.5; speeds below min give a negative
            // value.
            velo = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", velo, Boo.Lang.Runtime.RuntimeServices.GetProperty(objectSoundSurface, "minRollVelo")), Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", Boo.Lang.Runtime.RuntimeServices.GetProperty(objectSoundSurface, "maxRollVelo"), Boo.Lang.Runtime.RuntimeServices.GetProperty(objectSoundSurface, "minRollVelo"))));
            // The roll loop starts only when nothing else is playing, so an impact sound that is
            // still playing delays it until it ends.
            if (velo > 0 && !this.audio.isPlaying && !this.rollSoundPlaying)
            {
                this.audio.clip = ((UnityEngine.AudioClip)(Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetProperty(objectSoundSurface, "rollSound"), typeof(UnityEngine.AudioClip))));
                this.audio.Play();
                this.audio.loop = true;
                this.audio.volume = UnityEngine.Mathf.Clamp01(velo);
                this.rollSoundPlaying = true;
            }
            // On later frames only the volume follows the speed; a value of 0 or less mutes the
            // loop without stopping it.
            if (this.rollSoundPlaying)
                this.audio.volume = UnityEngine.Mathf.Clamp01(velo);
        }
    }

    public virtual void OnCollisionExit()
    {
        // Only the roll loop is stopped on exit, and loop is reset so that later clips play once;
        // an impact clip that is playing keeps going.
        if (this.rollSoundPlaying)
        {
            this.audio.loop = false;
            this.audio.Stop();
            this.rollSoundPlaying = false;
        }
    }

    /// <summary>
    /// Plays an impact sound scaled by the speed along the contact normal. hitSound and a 4–22
    /// range are the defaults, and an ObjectSoundSurface on the other collider overrides the clip
    /// and the range.
    /// </summary>
    public virtual void OnCollisionEnter(UnityEngine.Collision collision)
    {
        this.collthisframe = true;
        this.collPoint = collision.contacts[0].point;
        this.collNormal = collision.contacts[0].normal;
        object objectSoundSurface = UnityRuntimeServices.Invoke(collision.collider, "GetComponent", new object[] { typeof(ObjectSoundSurface)}, typeof(UnityEngine.MonoBehaviour));
        UnityEngine.AudioClip clip = this.hitSound;
        float minVelo = 4;
        float maxVelo = 22;
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(objectSoundSurface, null))
        {
            clip = ((UnityEngine.AudioClip)(Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetProperty(objectSoundSurface, "collisionSound"), typeof(UnityEngine.AudioClip))));
            minVelo = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(objectSoundSurface, "minCollisionImpactVelo"));
            maxVelo = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(objectSoundSurface, "maxCollisionImpactVelo"));
            // On a sound surface, any clip already playing, including the roll loop, cancels the
            // hit. The contact data above are still recorded.
            if (this.audio.isPlaying)
                return;
        }
        float velo = UnityEngine.Mathf.Abs(UnityEngine.Vector3.Dot(collision.relativeVelocity, collision.contacts[0].normal));
        // With the defaults, a normal speed of 13 gives (13 - 4) / 18 = 0.5 volume; speeds of 4 or
        // below give no sound.
        velo = (velo - minVelo) / (maxVelo - minVelo);
        // The clip can be null when the surface has no collisionSound.
        if (velo > 0 && clip != null && !this.audio.isPlaying)
        {
            this.audio.clip = clip;
            this.audio.Play();
            this.audio.volume = UnityEngine.Mathf.Clamp01(velo);
        }
    }

    public virtual void Update()
    {
        // Keeps the body from sleeping, so the contact callbacks that feed coll keep arriving
        // while it rests.
        this.rigidbody.WakeUp();
        this.coll = this.collthisframe;
        this.collthisframe = false;
        // The z velocity is zeroed only for non-kinematic bodies, but the position is flattened in
        // both cases.
        if (!this.rigidbody.isKinematic)
        {
            UnityEngine.Vector3 velocity = this.rigidbody.velocity;
            velocity.z = 0;
            this.rigidbody.velocity = velocity;
        }
        UnityEngine.Vector3 position = this.transform.position;
        position.z = 0;
        this.transform.position = position;
        // While damageSafety is on, the sphere gets a random rotation and a random tint every
        // frame, which makes it flicker.
        if (GameManager.singleton.damageSafety)
        {
            this.invincibleSphere.active = true;
            this.invincibleSphere.transform.localRotation = UnityEngine.Random.rotation;
            this.invincibleSphere.renderer.material.SetColor("_TintColor", new UnityEngine.Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value));
        }
        else
        {
            this.invincibleSphere.active = false;
        }
        if (this.coll)
        {
            // A squared speed of 0.8 or less, about 0.89 units per second, counts as idle. At 60
            // fps, Jump fires after just over 60 such frames.
            if (!(this.rigidbody.velocity.sqrMagnitude > 0.8f))
            {
                this.idleTime += UnityEngine.Time.deltaTime;
                if (this.idleTime > 1)
                {
                    this.Jump();
                    this.idleTime = 0;
                }
                return;
            }
        }
        // Any frame in the air or moving faster than the limit restarts the idle count.
        this.idleTime = 0;
    }

    public virtual void Hurt()
    {
        if (this.bloodParticles != null)
            this.bloodParticles.Emit();
        // Languages 0, 1 and 2 choose the phrase; any other value shows no bubble, but the hurt
        // sound still plays.
        int language = GameManager.singleton.language;
        if (language == 0)
        {
            this.Say("That hurt!", 1.0F);
        }
        else if (language == 1)
        {
            this.Say("Autsch!", 1.0F);
        }
        else if (language == 2)
        {
            this.Say("Aille! a fait mal!", 1.0F);
        }
        this.audio.clip = this.hurtSound;
        this.audio.Play();
        this.audio.volume = 1;
    }

    public virtual void Say(string text, float duration)
    {
        Bubble bubble;
        // Every Bubble in the scene is destroyed first. Destroy is deferred to the end of the
        // frame, so the new bubble is the only one left afterwards.
        System.Collections.IEnumerator bubbleEnumerator = UnityRuntimeServices.GetEnumerator(UnityEngine.Object.FindObjectsOfType(typeof(Bubble)));
        while (bubbleEnumerator.MoveNext())
        {
            bubble = ((Bubble)(Boo.Lang.Runtime.RuntimeServices.Coerce(bubbleEnumerator.Current, typeof(Bubble))));
            UnityEngine.Object.Destroy(bubble.gameObject);
            UnityRuntimeServices.Update(bubbleEnumerator, bubble);
        }
        // The new bubble gets the text, is hooked to this ball's GameObject, and lives for
        // duration seconds.
        object newbubble = UnityEngine.Object.Instantiate(this.bubble);
        UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.Invoke(newbubble, "GetComponent", new object[] { typeof(Bubble)}), "SetText", new object[] { text}, typeof(UnityEngine.MonoBehaviour));
        Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.Invoke(newbubble, "GetComponent", new object[] { typeof(Bubble)}), "hookObject", this.gameObject);
        Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.Invoke(newbubble, "GetComponent", new object[] { typeof(Bubble)}), "timeToLive", duration);
    }

    public virtual void Say(string text)
    {
        // Default bubble lifetime of one second.
        this.Say(text, 1.0F);
    }

    public virtual void Main()
    {
    }
}
