/*
 * Catches a ball that enters this trigger, holds it hidden at the cannon's position, lets the
 * player aim with the mouse and then fires it. OnTriggerEnter stores the ball in capturedBall.
 * While that field is set, FixedUpdate calls HoldBall every physics step and turns the cannon
 * toward the mouse, and Update starts the ShootCannon coroutine on a left click. ShootCannon plays
 * the effects, waits shotDelay, shows the ball again and clears capturedBall, which releases it. A
 * PadMaker switched off at capture is switched back on 0.1 seconds after the shot.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Cannon : UnityEngine.MonoBehaviour
{
    public int shootVelo;
    public UnityEngine.GameObject effect;
    public bool shootInstantly;
    public bool allowAim;
    public bool removePaddle;
    public float shotDelay;
    public UnityEngine.Animation anim;
    public UnityEngine.GameObject capturedBall;
    /// <summary>
    /// Holds the PadMaker switched off in OnTriggerEnter so that ShootCannon can switch it back on
    /// and clear this field.
    /// </summary>
    private PadMaker deactivePadMaker;
    /// <summary>
    /// True from the start of ShootCannon until the ball is released, so a second call that starts
    /// in that time returns at once.
    /// </summary>
    private bool shooting;
    public Cannon()
    {
        shootVelo = 50;
        shootInstantly = false;
        allowAim = true;
        removePaddle = true;
        shotDelay = 0f;
        capturedBall = null;
        shooting = false;
    }
    public void HoldBall()
    {
        // The ball is put back at the cannon each step, so this velocity does not move it while it
        // is held. When capturedBall is cleared, the last velocity set here, shootVelo along the
        // cannon's right axis, is the shot.
        capturedBall.rigidbody.velocity = base.transform.right*shootVelo;
        capturedBall.rigidbody.angularVelocity = UnityEngine.Vector3.zero;
        capturedBall.transform.rotation = UnityEngine.Quaternion.identity;
        capturedBall.transform.position = base.transform.position;
        UnityEngine.Vector3 ballPos = capturedBall.transform.position;
        // Sets z to 0 so the ball stays on the z = 0 plane.
        ballPos.z = 0;
        capturedBall.transform.position = ballPos;
        // Hides each mesh of the ball while it is held; ShootCannon turns them back on when it
        // fires.
        System.Collections.IEnumerator iterator = capturedBall.GetComponentsInChildren(typeof(UnityEngine.MeshRenderer)).GetEnumerator();
        UnityEngine.MeshRenderer renderer;
        while (iterator.MoveNext()) {
            renderer = (UnityEngine.MeshRenderer) Boo.Lang.Runtime.RuntimeServices.Coerce(iterator.Current, typeof(UnityEngine.MeshRenderer));
            renderer.enabled = false;
            UnityScript.Lang.UnityRuntimeServices.Update(iterator, renderer);
        }
    }
    public System.Collections.IEnumerator ShootCannon()
    {
        // Update starts this coroutine on every click while a ball is held, including during
        // shotDelay, so later calls stop here.
        if (shooting) {
            yield break;
        }
        shooting = true;
        HoldBall();
        int language = GameManager.singleton.language;
        if (language == 0) {
            UnityScript.Lang.UnityRuntimeServices.Invoke(capturedBall.GetComponent(typeof(Ball)), "Say", new object[]{"Wheeee!"}, typeof(UnityEngine.MonoBehaviour));
        }
        else {
            if (language == 1) {
                UnityScript.Lang.UnityRuntimeServices.Invoke(capturedBall.GetComponent(typeof(Ball)), "Say", new object[]{"Jippeee!"}, typeof(UnityEngine.MonoBehaviour));
            }
            else {
                if (language == 2) {
                    UnityScript.Lang.UnityRuntimeServices.Invoke(capturedBall.GetComponent(typeof(Ball)), "Say", new object[]{"Youpie!"}, typeof(UnityEngine.MonoBehaviour));
                }
            }
        }
        if (effect != null){ 
            UnityEngine.Object.Instantiate(effect, base.transform.position, base.transform.rotation);
        }
        if (anim != null){ 
            anim.Play();
        }
        if (base.audio != null){ 
            base.audio.Play();
        }
        // During this wait capturedBall is still set, so FixedUpdate keeps the ball pinned and the
        // cannon can still turn. The shot follows the aim at the moment the ball is released.
        yield return new UnityEngine.WaitForSeconds(shotDelay);
        System.Collections.IEnumerator iterator = capturedBall.GetComponentsInChildren(typeof(UnityEngine.MeshRenderer)).GetEnumerator();
        UnityEngine.MeshRenderer renderer;
        while (iterator.MoveNext()) {
            renderer = (UnityEngine.MeshRenderer) Boo.Lang.Runtime.RuntimeServices.Coerce(iterator.Current, typeof(UnityEngine.MeshRenderer));
            renderer.enabled = true;
            UnityScript.Lang.UnityRuntimeServices.Update(iterator, renderer);
        }
        // From here FixedUpdate no longer calls HoldBall, and the ball flies on with the velocity
        // HoldBall set last.
        capturedBall = null;
        shooting = false;
        if (deactivePadMaker) {
            yield return new UnityEngine.WaitForSeconds(0.1f);
            deactivePadMaker.gameObject.active = true;
            deactivePadMaker = null;
        }
    }
    public void OnTriggerEnter(UnityEngine.Collider other)
    {
        // Only objects with a Ball component are caught, and only while no ball is held, so a
        // second ball is ignored.
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(other.GetComponent(typeof(Ball))) && !capturedBall) {
            capturedBall = other.gameObject;
            if (shootInstantly){ 
                StartCoroutine(ShootCannon());
            }
            else {
                // When the shot waits for a click, the first PadMaker found is switched off until
                // ShootCannon switches it back on.
                deactivePadMaker = (PadMaker) UnityEngine.Object.FindObjectOfType(typeof(PadMaker));
                if (deactivePadMaker) {
                    deactivePadMaker.gameObject.active = false;
                }
                if (removePaddle) {
                    object jumpPad = UnityEngine.Object.FindObjectOfType(typeof(JumpPad));
                    if (jumpPad != null) {
                        UnityEngine.Vector3 v = new UnityEngine.Vector3(1000, 1000, 1000);
                        object padTransform = Boo.Lang.Runtime.RuntimeServices.GetProperty(jumpPad, "transform");
                        Boo.Lang.Runtime.RuntimeServices.SetProperty(padTransform, "position", v);
                        UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(jumpPad, "transform", padTransform)});
                    }
                    if (deactivePadMaker) {
                        deactivePadMaker.startPos = new UnityEngine.Vector3(1000, 1000, 1000);
                        deactivePadMaker.endPos = new UnityEngine.Vector3(1000, 1000, 1000);
                    }
                }
                // Shows the cursor so the player can aim and click.
                UnityEngine.Screen.showCursor = true;
            }
        }
    }
    public void FixedUpdate()
    {
        if (capturedBall != null) {
            if (base.particleEmitter != null){ 
                base.particleEmitter.emit = true;
            }
            HoldBall();
            if (allowAim) {
                // clickPlane is active only for the length of this raycast. The mask 1 << 8 limits
                // hits to layer 8.
                PadMaker.clickPlane.active = true;
                UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
                UnityEngine.RaycastHit hit;
                hit = default(UnityEngine.RaycastHit);
                if (UnityEngine.Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << 8)) {
                    UnityEngine.Vector3 position = hit.point;
                    position.z = 0;
                    UnityEngine.Vector3 offset = base.transform.position-position;
                    // offset points from the hit to the cannon, and adding 180 degrees turns the
                    // right axis toward the hit. With the cannon at (0,0) and the hit at (10,0),
                    // offset is (-10,0), atan2 gives 180, and the angle becomes 360, so right
                    // points at +x.
                    float s = UnityEngine.Mathf.Rad2Deg*UnityEngine.Mathf.Atan2(offset.y, offset.x);
                    base.transform.eulerAngles = new UnityEngine.Vector3(0, 0, s + 180);
                }
                PadMaker.clickPlane.active = false;
            }
        }
        else if (base.particleEmitter != null){ 
            base.particleEmitter.emit = false;
        }
    }
    public void Update()
    {
        if (capturedBall != null && UnityEngine.Input.GetMouseButtonDown(0)){ 
            StartCoroutine(ShootCannon());
        }
    }
    public void Main()
    {
    }
}
