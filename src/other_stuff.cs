/*
 * Small components for level objects, each reacting when something touches it. Most check the
 * other collider for a Ball component first. They then act through the GameManager, either through
 * GameManager.singleton or through FindObjectOfType, or call the ball's Say method by name through
 * UnityScript runtime services. MultiString chooses a text by GameManager.singleton.language and
 * returns null when it has none, so KillObject and MessageBox then use their plain message. Other
 * components push bodies around (Cloud, Conveyor, DirectionalBouncer), keep z at 0, or destroy
 * objects on a hit or by distance from the main camera.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Cloud : UnityEngine.MonoBehaviour
{
    public float damping;
    public Cloud()
    {
        damping = 100f;
    }
    public void OnTriggerStay(UnityEngine.Collider other)
    {
        if (other.attachedRigidbody != null) {
            // The force is always damping in size, against the direction of motion, whatever the
            // speed. A body at rest gives a zero normalized vector, so no force.
            UnityEngine.Vector3 dampingdir = -other.attachedRigidbody.velocity.normalized;
            other.attachedRigidbody.AddForce(dampingdir*damping);
        }
    }
    public void Main()
    {
    }
}


[Serializable]
public class CollideDestructor : UnityEngine.MonoBehaviour
{
    public bool destroyObject;
    public bool destroyCollider;
    public bool randomForce;
    public bool destroySiblings;
    public float block;
    public CollideDestructor()
    {
        destroyObject = true;
        destroyCollider = false;
        randomForce = false;
        destroySiblings = false;
        block = -1f;
    }
    /// <summary>
    /// Static, so all CollideDestructors share it. After any of them fires, every instance ignores
    /// balls until this time.
    /// </summary>
    public static float blockTime = -1f;
    public void OnCollisionEnter(UnityEngine.Collision coll)
    {
        // Collisions pass their collider to OnTriggerEnter, so solid and trigger contacts run the
        // same code.
        OnTriggerEnter(coll.collider);
    }
    public void OnTriggerEnter(UnityEngine.Collider coll)
    {
        // The default block of -1 sets blockTime to one second before now, so it never blocks.
        // With block 0.5 at time 10, blockTime becomes 10.5, and balls arriving before 10.5 are
        // ignored.
        if (!(UnityEngine.Time.time<CollideDestructor.blockTime) && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(coll.GetComponent(typeof(Ball)), null)) {
            // A rigidbody is made non-kinematic and woken so that it falls or moves away under
            // physics.
            if (base.rigidbody != null) {
                base.rigidbody.isKinematic = false;
                base.rigidbody.WakeUp();
                if (randomForce) {
                    base.rigidbody.AddForce(100f *UnityEngine.Random.onUnitSphere);
                    base.rigidbody.AddTorque(100f *UnityEngine.Random.onUnitSphere);
                }
            }
            CollideDestructor sibling;
            if (destroySiblings) {
                // This needs a parent transform. The search returns this component as well, which
                // the check below skips.
                System.Collections.IEnumerator iterator = base.transform.parent.GetComponentsInChildren(typeof(CollideDestructor)).GetEnumerator();
                while (iterator.MoveNext()) {
                    sibling = (CollideDestructor) Boo.Lang.Runtime.RuntimeServices.Coerce(iterator.Current, typeof(CollideDestructor));
                    if (sibling != this) {
                        // Clearing the sibling's flag before calling it stops that call from
                        // looping back through the same siblings.
                        sibling.destroySiblings = false;
                        UnityScript.Lang.UnityRuntimeServices.Update(iterator, sibling);
                        UnityEngine.Object.Destroy(sibling.audio);
                        UnityScript.Lang.UnityRuntimeServices.Update(iterator, sibling);
                        sibling.OnTriggerEnter(coll);
                        UnityScript.Lang.UnityRuntimeServices.Update(iterator, sibling);
                    }
                }
            }
            UnityEngine.Animation myAnimation;
            System.Collections.IEnumerator iterator0 = base.GetComponentsInChildren(typeof(UnityEngine.Animation)).GetEnumerator();
            while (iterator0.MoveNext()) {
                myAnimation = (UnityEngine.Animation) Boo.Lang.Runtime.RuntimeServices.Coerce(iterator0.Current, typeof(UnityEngine.Animation));
                myAnimation.Play();
                UnityScript.Lang.UnityRuntimeServices.Update(iterator0, myAnimation);
            }
            if (destroyCollider){ 
                UnityEngine.Object.Destroy(base.collider);
            }
            if (base.audio != null){ 
                base.audio.Play();
            }
            if (destroyObject){ 
                UnityEngine.Object.Destroy(base.gameObject);
            }
            // blockTime is set after the rest of the work, and sibling calls made above set it
            // too.
            CollideDestructor.blockTime = UnityEngine.Time.time+block;
        }
    }
    public void Main()
    {
    }
}


[Serializable]
public class CollideParticles : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject particles;
    public bool setPosition;
    public float numVeloParticles;
    public bool onlyBall;
    public CollideParticles()
    {
        setPosition = true;
        numVeloParticles = 1f;
        onlyBall = false;
    }
    public void Start()
    {
        // With no particles object set, the emitter on this GameObject is used.
        if (particles == null){ 
            particles = base.gameObject;
        }
    }
    public void OnTriggerEnter(UnityEngine.Collider coll)
    {
        if (particles != null && particles.particleEmitter != null) {
            if (onlyBall && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(coll.GetComponent(typeof(Ball)), null)) {
                return ;
            }
            if (setPosition){ 
                particles.transform.position = coll.transform.position;
            }
            if (coll.rigidbody){ 
                // The count is numVeloParticles times the speed, cut to an int; for example 1 ×
                // 7.8 gives 7. The checked cast throws if the product is outside int range. A
                // collider without a rigidbody gets a fixed count of 10 × numVeloParticles.
                particles.particleEmitter.Emit(checked((int)(numVeloParticles*coll.rigidbody.velocity.magnitude)));
            }
            else {
                particles.particleEmitter.Emit(checked((int)(numVeloParticles*10)));
            }
        }
    }
    public void OnCollisionEnter(UnityEngine.Collision coll)
    {
        if (particles != null && particles.particleEmitter != null) {
            if (onlyBall && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(coll.transform.GetComponent(typeof(Ball)), null)) {
                return ;
            }
            if (setPosition){ 
                // Uses the first contact point, and the count comes from relativeVelocity instead
                // of the other body's own speed.
                particles.transform.position = coll.contacts[0].point;
            }
            particles.particleEmitter.Emit(checked((int)(numVeloParticles*coll.relativeVelocity.magnitude)));
        }
    }
    public void Main()
    {
    }
}


[Serializable]
public class Conveyor : UnityEngine.MonoBehaviour
{
    public float conveyorSpeed;
    public float friction;
    public Conveyor()
    {
        conveyorSpeed = 5f;
        friction = 100f;
    }
    public void OnCollisionStay(UnityEngine.Collision collision)
    {
        if (collision.rigidbody != null) {
            // How far the body's x velocity is from the belt speed. With a speed of 2 and a belt
            // of 5 this is -3, so the force pushes right by 3 × friction × deltaTime. Applying it
            // at the first contact point can also spin the body.
            float relativeVelocity = collision.rigidbody.velocity.x-conveyorSpeed;
            collision.rigidbody.AddForceAtPosition(UnityEngine.Vector3.right*(-relativeVelocity)*friction*UnityEngine.Time.deltaTime, collision.contacts[0].point);
        }
    }
    public void Main()
    {
    }
}


[Serializable]
public class DamageObject : UnityEngine.MonoBehaviour
{
    public bool animate;
    public bool playAudio;
    public DamageObject()
    {
        animate = false;
        playAudio = false;
    }
    public void OnTriggerEnter(UnityEngine.Collider other)
    {
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(other.GetComponent(typeof(Ball)), null)) {
            object gameManager = UnityEngine.Object.FindObjectOfType(typeof(GameManager));
            // GameManager is searched for on each hit, and HurtBall is called by name. When
            // animate or playAudio is set, the object needs an Animation or AudioSource.
            UnityScript.Lang.UnityRuntimeServices.Invoke(gameManager, "HurtBall", new object[0], typeof(UnityEngine.MonoBehaviour));
            if (animate){ 
                base.animation.Play();
            }
            if (playAudio){ 
                base.audio.Play();
            }
        }
    }
    /// <summary>
    /// Particles hitting the ball hurt it the same way as triggers and collisions.
    /// </summary>
    public void OnParticleCollision(UnityEngine.GameObject other)
    {
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(other.GetComponent(typeof(Ball)), null)) {
            object gameManager = UnityEngine.Object.FindObjectOfType(typeof(GameManager));
            UnityScript.Lang.UnityRuntimeServices.Invoke(gameManager, "HurtBall", new object[0], typeof(UnityEngine.MonoBehaviour));
            if (animate){ 
                base.animation.Play();
            }
            if (playAudio){ 
                base.audio.Play();
            }
        }
    }
    public void OnCollisionEnter(UnityEngine.Collision collisionInfo)
    {
        // Checks for a rigidbody first, since a collision with a static collider has none.
        if (collisionInfo.rigidbody != null && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(collisionInfo.rigidbody.GetComponent(typeof(Ball)), null)) {
            object gameManager = UnityEngine.Object.FindObjectOfType(typeof(GameManager));
            UnityScript.Lang.UnityRuntimeServices.Invoke(gameManager, "HurtBall", new object[0], typeof(UnityEngine.MonoBehaviour));
            if (animate){ 
                base.animation.Play();
            }
            if (playAudio){ 
                base.audio.Play();
            }
        }
    }
    public void Main()
    {
    }
}


[Serializable]
public class DirectionalBouncer : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector3 velo;
    public DirectionalBouncer()
    {
    }
    public void OnCollisionEnter(UnityEngine.Collision coll)
    {
        if (coll.rigidbody != null) {
            // Adds velo to the current velocity instead of replacing it, so the ball keeps its
            // incoming motion.
            coll.rigidbody.velocity = coll.rigidbody.velocity+velo;
            if (base.particleEmitter != null){ 
                base.particleEmitter.Emit(80);
            }
            if (base.animation != null){ 
                base.animation.Play();
            }
        }
    }
    public void Main()
    {
    }
}


[Serializable]
public class FixZ : UnityEngine.MonoBehaviour
{
    public FixZ()
    {
    }
    public void Update()
    {
        // Runs every frame, keeping the object on the z = 0 plane whatever moves it.
        UnityEngine.Vector3 v3Pos = base.transform.position;
        v3Pos.z = 0;
        base.transform.position = v3Pos;
    }
    public void Main()
    {
    }
}


[Serializable]
public class GoalTrigger : UnityEngine.MonoBehaviour
{
    public GoalTrigger()
    {
    }
    public void OnTriggerEnter(UnityEngine.Collider other)
    {
        // A ball entering finishes the level through GameManager.FinishLevel, called by name.
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(other.GetComponent(typeof(Ball)), null)) {
            object gameManager = UnityEngine.Object.FindObjectOfType(typeof(GameManager));
            UnityScript.Lang.UnityRuntimeServices.Invoke(gameManager, "FinishLevel", new object[0], typeof(UnityEngine.MonoBehaviour));
        }
    }
    public void Main()
    {
    }
}


[Serializable]
public class KillObject : UnityEngine.MonoBehaviour
{
    public string message;
    public MultiString multiMessage;
    public KillObject()
    {
        message = "Oh, no!!!";
    }
    public void Start()
    {
        // multiMessage must be non-null here. If it has fewer than three strings, it is filled
        // with three default texts.
        if (multiMessage.strs == null || multiMessage.strs.Length<3) {
            multiMessage.strs = new string[]{"Oh, no!!!", "Ohhh Nein!", "Oh noooon!"};
        }
    }
    public void OnTriggerEnter(UnityEngine.Collider other)
    {
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(other.GetComponent(typeof(Ball)), null)) {
            // With no text for the current language, the plain message is passed to KillBall.
            if (multiMessage.GetString() != null){ 
                GameManager.singleton.StartCoroutine(GameManager.singleton.KillBall(multiMessage.GetString()));
            }
            else {
                GameManager.singleton.StartCoroutine(GameManager.singleton.KillBall(message));
            }
            if (base.audio != null){ 
                base.audio.Play();
            }
        }
        else {
            // Colliders that are not balls get a KillTrigger message. DontRequireReceiver keeps
            // this quiet when nothing handles it.
            other.SendMessage("KillTrigger", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
    }
    public void Main()
    {
    }
}


[Serializable]
public class LightSwitch : UnityEngine.MonoBehaviour
{
    public bool onOff;
    public LightSwitch()
    {
        onOff = true;
    }
    public void OnTriggerEnter(UnityEngine.Collider coll)
    {
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(coll.transform.GetComponent(typeof(Ball)), null)) { 
            return ;
        }
        // The light is found by the GameObject name "BallLight" on each hit. onOff true clears
        // disabled and false sets it.
        object myLight = UnityEngine.GameObject.Find("BallLight").GetComponent(typeof(BallLight));
        Boo.Lang.Runtime.RuntimeServices.SetProperty(myLight, "disabled", !onOff);
    }
    public void Main()
    {
    }
}


[Serializable]
public class MessageBox : UnityEngine.MonoBehaviour
{
    public string message;
    public MultiString multiMessage;
    public float duration;
    public bool once;
    /// <summary>
    /// Public, so a box set to activated in the scene never speaks. With once set, the first ball
    /// to touch it sets this flag.
    /// </summary>
    public bool activated;
    public MessageBox()
    {
        message = "Bla Bla";
        duration = 1f;
        once = true;
        activated = false;
    }
    public void OnTriggerEnter(UnityEngine.Collider coll)
    {
        if (activated) {
            return ;
        }
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(coll.GetComponent(typeof(Ball)), null)) { 
            return ;
        }
        // The text is chosen per language first, with message as the fallback. duration goes to
        // Say together with the text.
        if (multiMessage.GetString() != null){ 
            UnityScript.Lang.UnityRuntimeServices.Invoke(coll.GetComponent(typeof(Ball)), "Say", new object[]{multiMessage.GetString(), duration}, typeof(UnityEngine.MonoBehaviour));
        }
        else {
            UnityScript.Lang.UnityRuntimeServices.Invoke(coll.GetComponent(typeof(Ball)), "Say", new object[]{message, duration}, typeof(UnityEngine.MonoBehaviour));
        }
        if (once){ 
            activated = true;
        }
    }
    public void OnCollisionEnter(UnityEngine.Collision coll)
    {
        if (activated) {
            return ;
        }
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(coll.transform.GetComponent(typeof(Ball)), null)) { 
            return ;
        }
        if (multiMessage.GetString() != null){ 
            UnityScript.Lang.UnityRuntimeServices.Invoke(coll.transform.GetComponent(typeof(Ball)), "Say", new object[]{multiMessage.GetString(), duration}, typeof(UnityEngine.MonoBehaviour));
        }
        else {
            UnityScript.Lang.UnityRuntimeServices.Invoke(coll.transform.GetComponent(typeof(Ball)), "Say", new object[]{message, duration}, typeof(UnityEngine.MonoBehaviour));
        }
        if (once){ 
            activated = true;
        }
    }
    public void Main()
    {
    }
}


[Serializable]
public class MultiString
{
    public string[] strs;
    public MultiString()
    {
    }
    public string GetString()
    {
        // Returns null when strs is null or has no entry at the language index. With three
        // strings, language 2 gives strs[2] and language 3 gives null.
        if (strs != null && strs.Length>GameManager.singleton.language) {
            return strs[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(strs, GameManager.singleton.language)];
        }
        else {
            return null;
        }
    }
    public void Main()
    {
    }
}


/// <summary>
/// Holds sound clips and velocity limits as settings only; no method in this class reads them.
/// </summary>
[Serializable]
public class ObjectSoundSurface : UnityEngine.MonoBehaviour
{
    public UnityEngine.AudioClip collisionSound;
    public UnityEngine.AudioClip rollSound;
    public float minCollisionImpactVelo;
    public float maxCollisionImpactVelo;
    public float minRollVelo;
    public float maxRollVelo;
    public ObjectSoundSurface()
    {
        minCollisionImpactVelo = 4f;
        maxCollisionImpactVelo = 12f;
        minRollVelo = 2f;
        maxRollVelo = 10f;
    }
    public void Main()
    {
    }
}


[Serializable]
public class ParticleSwitch : UnityEngine.MonoBehaviour
{
    public bool activated;
    public UnityEngine.ParticleEmitter target;
    public ParticleSwitch()
    {
        activated = false;
    }
    /// <summary>
    /// Unity may call this trigger message without a parameter, so any collider fires it, not only
    /// a ball. Emission is set to 0 once, which stops new particles.
    /// </summary>
    public void OnTriggerEnter()
    {
        if (activated) {
            return ;
        }
        target.minEmission = 0;
        target.maxEmission = 0;
        activated = true;
    }
    public void Main()
    {
    }
}


[Serializable]
public class RemoveScript : UnityEngine.MonoBehaviour
{
    public bool activated;
    public UnityEngine.GameObject target;
    public RemoveScript()
    {
        activated = false;
    }
    public void OnTriggerEnter()
    {
        if (activated) {
            return ;
        }
        if (base.animation){ 
            base.animation.Play();
        }
        if (base.audio){ 
            base.audio.Play();
        }
        // Destroys the target GameObject only on the first trigger. Later entries return early.
        UnityEngine.Object.Destroy(target);
        activated = true;
    }
    public void Main()
    {
    }
}


[Serializable]
public class RemoveWhenOutOfSight : UnityEngine.MonoBehaviour
{
    public float dist;
    public RemoveWhenOutOfSight()
    {
        dist = 60f;
    }
    public void Update()
    {
        // Compares squared distance with dist squared, so no square root is needed. With a dist of
        // 60 the object is destroyed once it is more than 60 units from the main camera, 3600
        // squared.
        if ((base.transform.position-UnityEngine.Camera.main.transform.position).sqrMagnitude>dist*dist) {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
    public void Main()
    {
    }
}
