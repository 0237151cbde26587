/*
 * Catches a Ball on contact and lets the player aim and fire it with the mouse. OnCollisionEnter
 * stores the ball, its contact point and its sideways offset, hides the PadMaker object and makes
 * the collider a trigger. FixedUpdate pins the ball and swings the paddle around it toward the
 * mouse. A click starts Shoot, which releases the ball and restores PadMaker and the solid
 * collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StickPaddle : MonoBehaviour
{
    private GameObject capturedBall;
    private object deactivePadMaker;
    private Vector3 holdPos;
    private float rightOffset;
    public int shootVelo;

    public StickPaddle()
    {
        shootVelo = 10;
    }

    public void OnCollisionEnter(Collision other)
    {
        if (other.rigidbody.GetComponent(typeof(Ball)) && !capturedBall)
        {
            capturedBall = other.rigidbody.gameObject;
            holdPos = other.rigidbody.transform.position;
            // This is the contact point's distance along the paddle's right axis, reapplied while
            // aiming so the ball keeps its spot on the paddle.
            rightOffset = Vector3.Dot(transform.right, holdPos - transform.position);
            deactivePadMaker = UnityEngine.Object.FindObjectOfType(typeof(PadMaker));
            if (deactivePadMaker as UnityEngine.Object)
            {
                ((Component)deactivePadMaker).gameObject.active = false;
            }

            Screen.showCursor = true;
            collider.isTrigger = true;
        }
    }

    public void HoldBall()
    {
        // Velocity is set every step while the position stays pinned, so once capturedBall is
        // cleared the ball leaves with this last velocity along the paddle's up axis.
        capturedBall.rigidbody.velocity = transform.up * shootVelo;
        capturedBall.rigidbody.angularVelocity = Vector3.zero;
        capturedBall.transform.rotation = Quaternion.identity;
        capturedBall.transform.position = holdPos;
    }

    public IEnumerator Shoot()
    {
        if (audio)
        {
            audio.Play();
        }

        capturedBall = null;
        if (deactivePadMaker as UnityEngine.Object)
        {
            ((Component)deactivePadMaker).gameObject.active = true;
            deactivePadMaker = null;
        }

        // The short wait lets the ball move clear before the collider becomes solid again.
        yield return new WaitForSeconds(0.1f);
        collider.isTrigger = false;
    }

    public void FixedUpdate()
    {
        if (capturedBall != null)
        {
            HoldBall();
            float width = capturedBall.transform.localScale.x * 0.5f;
            PadMaker.clickPlane.active = true;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = default(RaycastHit);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 8))
            {
                Vector3 markPoint = hit.point;
                markPoint.z = 0;
                Vector3 diff = holdPos - markPoint;
                float ang = Mathf.Rad2Deg * Mathf.Atan2(diff.y, diff.x);
                // Adding 90 degrees makes transform.up point from the ball toward the mouse point.
                // For example, a point straight below gives ang 90, z 180 and up (0,-1).
                transform.eulerAngles = new Vector3(0, 0, ang + 90);
                transform.position = holdPos - transform.up * (width + 0.175f) - transform.right * rightOffset;
            }

            PadMaker.clickPlane.active = false;
            if (Input.GetMouseButtonDown(0))
            {
                StartCoroutine(Shoot());
            }
        }
    }

    public void Main()
    {
    }
}
