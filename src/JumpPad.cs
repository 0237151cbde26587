/*
 * Bounces the player ball off a paddle that has two faces, one at +offset and one at -offset along
 * the paddle's up axis. DoPaddle handles one face. It detects the ball crossing that face between
 * physics steps by a sign change in the ball's signed distance from it. FixedUpdate finds the ball
 * by the "Player" tag, runs both faces in turn, and pushes out a ball caught between them.
 * Per-face history is kept in the two-slot arrays: slot 0 is the top face, slot 1 the bottom.
 */
using System;

[System.Serializable]
public class JumpPad : UnityEngine.MonoBehaviour {
	private UnityEngine.Transform ball;
	private Ball ballObject;
	private UnityEngine.Vector3[] oldBallPos;
	private float[] oldBallDot;
	private UnityEngine.Vector3[] oldPadPos;
	private UnityEngine.Vector3[] oldPadScale;
	private UnityEngine.Vector3[] oldPadUp;
	private float lastKick;
	
	public int jumpCount;
	public float velo;
	public float bouncyness;
	public float minPadIntervall;
	public float offset;

	public bool reset1;
	public bool reset2;
	
	public JumpPad() {
		oldBallPos = new UnityEngine.Vector3[2];
		oldBallDot = new float[2];
		oldPadPos = new UnityEngine.Vector3[2];
		oldPadScale = new UnityEngine.Vector3[2];
		oldPadUp = new UnityEngine.Vector3[2];
		lastKick = 0f;
		jumpCount = 0;
		velo = 10f;
		bouncyness = 0f;
		minPadIntervall = 0.1f;
		offset = 0.5f;
		reset1 = false;
		reset2 = false;
	}

	public bool DoPaddle(float sign, int i, bool reset) {
		float ballVy = 0f;
		if (!((Ball)ball.GetComponent(typeof(Ball))).enabled) {
			return false;
		}
		if ((ball.rigidbody.isKinematic == true)) {
			return false;
		}

		bool didReset = false;

		UnityEngine.Vector3 ballPos = ball.position;
		UnityEngine.Vector3 ballVec = ballPos - (transform.position + transform.up * offset * sign);

		float ballDot = UnityEngine.Vector3.Dot(ballVec, transform.up);
		// The history is restarted when the pad moved, was rescaled or rotated more than about 72
		// degrees (dot below 0.3), the ball was over 2 units away, or the ball jumped over 10
		// units (sqrMagnitude 100). Setting oldBallDot equal to ballDot makes their product
		// non-negative, so no crossing registers this step.
		if (reset
			|| oldPadPos[i] != transform.position
			|| oldPadScale[i].x * transform.localScale.x < 1
			|| oldBallDot[i] > 2
			|| UnityEngine.Vector3.Dot(oldPadUp[i], transform.up) < 0.3f
			|| (oldBallPos[i] - ballPos).sqrMagnitude > 100) {
			oldBallDot[i] = ballDot;
			oldPadScale[i] = transform.localScale;
		}
		float ballX = UnityEngine.Vector3.Dot(ballVec, transform.right);
		float radius = ball.localScale.x * 0.5f;
		// A hit needs four things: the ball changed sides, it now lies on the inner side of this
		// face, and it is within the pad's span. That span runs from radius down to minus the
		// averaged old and new length minus radius, since the pad extends along -right from its
		// position.
		if ((oldBallDot[i] * ballDot) < 0 && ballX < radius && ballX > (-(transform.localScale.x + oldPadScale[i].x) * 0.5f - radius) && ballDot * sign < 0) {
			didReset = true;
			UnityEngine.Vector3 vp = ball.rigidbody.velocity;
			if ((velo == 0 || lastKick < UnityEngine.Time.timeSinceLevelLoad - minPadIntervall)) {
				ballVy = UnityEngine.Vector3.Dot(vp, transform.right);
				// Converts the tangential speed into a spin target: speed over circumference,
				// times 100; with radius 0.5 and ballVy π this gives 100.
				float padTorque = ballVy / (2 * radius * UnityEngine.Mathf.PI) * 100;
				if (!ball.rigidbody.isKinematic && UnityEngine.Vector3.Dot(vp, sign * transform.up) < 0) {
					ball.rigidbody.velocity = transform.right * ballVy
						- transform.up * UnityEngine.Vector3.Dot(vp, sign * transform.up) * bouncyness;
				}
				ball.rigidbody.AddTorque(-UnityEngine.Vector3.forward * (padTorque - ball.rigidbody.angularVelocity.z) * 10000 * UnityEngine.Time.deltaTime * sign);
			}
			if (lastKick < UnityEngine.Time.timeSinceLevelLoad - minPadIntervall) {
				if (!ball.rigidbody.isKinematic) {
					ball.rigidbody.velocity = transform.right * ballVy
						- transform.up * UnityEngine.Vector3.Dot(vp, transform.up) * bouncyness
						+ transform.up * velo * ((0.4f + 0.6f * UnityEngine.Mathf.Pow(transform.localScale.x * 0.1f, 3)) * UnityEngine.Mathf.Sign(oldBallDot[i]));
					if (lastKick < UnityEngine.Time.timeSinceLevelLoad - 0.2f) {
						((MultiAudio)GetComponent(typeof(MultiAudio))).Play();
					}
				}
				jumpCount++;
				lastKick = UnityEngine.Time.timeSinceLevelLoad;

			} else {
				// Within minPadIntervall of the last kick, the ball is instead held on the face,
				// moving at most 0.2 units per step and snapping when closer.
				UnityEngine.Vector3 dest = transform.position + transform.up * offset * sign
					+ transform.right * ballX;
				float toDest = (dest - ball.position).magnitude;
				if (toDest < 0.2f) {
					ball.position = dest;
				} else {
					ball.position = ball.position + (dest - ball.position) * (1 / toDest) * 0.2f;
				}
				if (ballObject.coll == true) {
					// ballOffD is positive when the ball centre is nearer than radius to the last
					// collision point, so the ball is pushed out along the normal.
					UnityEngine.Vector3 ballOffset = ball.position - (ballObject.collPoint + ballObject.collNormal * radius);
					float ballOffD = -UnityEngine.Vector3.Dot(ballOffset, ballObject.collNormal);
					if (ballOffD > 0) {
						ball.position = ball.position + ballObject.collNormal * ballOffD;
					}
				}

				float ballUpVelocity = UnityEngine.Vector3.Dot(ball.rigidbody.velocity, transform.up);
				if ((ballUpVelocity * sign) < 0) {
					ball.rigidbody.velocity = ball.rigidbody.velocity
						- transform.up * ballUpVelocity;
				}
			}
		} else {
			oldBallPos[i] = ball.position;
			oldBallDot[i] = ballDot;
			if (audio != null) {
				audio.loop = false;
			}
		}
		// The pad pose is recorded on every call so the next step can detect movement.
		oldPadPos[i] = transform.position;
		oldPadScale[i] = transform.localScale;
		oldPadUp[i] = transform.up;
		return didReset;
	}

	public bool FixedUpdate() {
		if (!GameManager.singleton.isPlaying) {
			return false;
		}
	
		if (this.ball == null) {
			UnityEngine.GameObject player = UnityEngine.GameObject.FindWithTag("Player");
			if (player != null) {
				this.ballObject = (Ball)player.GetComponent(typeof(Ball));
				if (this.ballObject != null) {
					this.ball = this.ballObject.transform;
				}
			}
		}


		if (this.ball != null) {
			UnityEngine.Rigidbody ballBody = this.ball.rigidbody;
			if (ballBody && ballBody.isKinematic) {
				return false;
			}
			// A hit on one face restarts the other face's history, so the moved ball is not caught
			// again on the opposite face.
			this.reset2 = this.DoPaddle(1, 0, this.reset1);
			this.reset1 = this.DoPaddle(-1, 1, this.reset2);
			if (!this.reset1 && !this.reset2) {
				UnityEngine.Vector3 position = this.ball.position;
				UnityEngine.Vector3 topVec = position - (transform.position + transform.up * this.offset);
				UnityEngine.Vector3 bottomVec = position - (transform.position - transform.up * this.offset);
				float topDot = UnityEngine.Vector3.Dot(topVec, transform.up);
				float bottomDot = UnityEngine.Vector3.Dot(bottomVec, transform.up);
				// The ball sits between the faces: it is ejected along up, flipped by the sign of
				// up.y so it always goes toward world +y.
				if (topDot < 0 && bottomDot > 0 && this.velo > 0) {
					float ballX = UnityEngine.Vector3.Dot(topVec, transform.right);
					float radius = this.ball.localScale.x * 0.5f;
					if (ballX < radius && ballX > -(transform.localScale.x + this.oldPadScale[0].x) * 0.5f - radius) {
						float ballVx = UnityEngine.Vector3.Dot(this.ball.rigidbody.velocity, transform.right);
						this.ball.rigidbody.velocity = transform.right * ballVx + UnityEngine.Mathf.Sign(transform.up.y) * transform.up * this.velo * (0.4f + 0.6f * UnityEngine.Mathf.Pow(transform.localScale.x * 0.1f, 3f));
					}
				}
			}
		}
		return false;
	}

}
