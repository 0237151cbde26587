/*
 * Draws the predicted flight of a followed ball as a ribbon mesh made of vertex pairs. Start
 * builds a fixed triangle strip once. While a game is playing, each Update steps a copy of the
 * ball's position and velocity forward under gravity, bounces the prediction off both faces of a
 * JumpPad, writes one vertex pair per step, and raycasts ahead to find where the path meets solid
 * geometry. Alpha stays full up to the first predicted pad bounce and then fades to zero at that
 * hit. lasttaken carries a predicted bounce into the next frame so that the pad hit margin widens.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ShowPath : MonoBehaviour
{
    /// <summary>
    /// Each step writes vertices i and i+1, so this must be even and at least 4.
    /// </summary>
    public int numVertices;
    public UnityEngine.GameObject follow;
    /// <summary>
    /// Simulated seconds per vertex pair; 40 vertices at 0.02 give 20 steps covering 0.4 seconds.
    /// </summary>
    public float stepSize;
    public float width;
    /// <summary>
    /// Number of steps between look-ahead raycasts.
    /// </summary>
    public int testRate;
    /// <summary>
    /// True when the previous frame predicted a pad bounce; it widens this frame's hit margin by
    /// 0.2.
    /// </summary>
    public bool lasttaken;
    /// <summary>
    /// When null, Update looks up a JumpPad again.
    /// </summary>
    public JumpPad pad;

    public ShowPath()
    {
        this.numVertices = 40;
        this.stepSize = 0.02f;
        this.width = 0.2f;
        this.testRate = 10;
        this.lasttaken = false;
    }

    public virtual void Start()
    {
        // The mesh starts with all vertices at zero; Update fills them in.
        UnityEngine.Mesh mesh = new UnityEngine.Mesh();
        Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent(typeof(UnityEngine.MeshFilter)), "mesh", mesh);
        mesh.vertices = new UnityEngine.Vector3[this.numVertices];
        int[] triangles = new int[(this.numVertices - 2) * 3];
        int j = -1;
        // Each pass joins columns (i, i+1) and (i+2, i+3) into a quad of two triangles; 40
        // vertices give 19 quads, which is 114 indices.
        for (int i = 0; i <= this.numVertices - 3; i += 2)
        {
            triangles[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(triangles, ++j)] = i;
            triangles[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(triangles, ++j)] = i + 1;
            triangles[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(triangles, ++j)] = i + 2;
            triangles[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(triangles, ++j)] = i + 1;
            triangles[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(triangles, ++j)] = i + 3;
            triangles[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(triangles, ++j)] = i + 2;
        }
        mesh.triangles = triangles;
        UnityEngine.Color[] colors = new UnityEngine.Color[this.numVertices];
        for (int i = 0; i < this.numVertices; i++)
        {
            colors[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(colors, i)].r = 1;
            colors[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(colors, i)].g = 1;
            colors[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(colors, i)].b = 1;
            float vertexIndex = i;
            // Alpha falls from 1 at the first vertex to 1 - 39/40 at the last. Update replaces
            // these colors every frame.
            colors[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(colors, i)].a = 1f - vertexIndex / this.numVertices;
        }
        mesh.colors = colors;
        UnityEngine.Vector2[] uvs = new UnityEngine.Vector2[this.numVertices];
        for (int i = 0; i < this.numVertices; i++)
        {
            // u alternates 0 and 1 across the ribbon width, and v stays 0.
            uvs[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(uvs, i)].x = i % 2;
            uvs[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(uvs, i)].y = 0;
        }
        mesh.uv = uvs;
    }

    public virtual void Update()
    {
        UnityEngine.Transform padTransform;
        // While not playing, the mesh keeps its last state.
        if (!GameManager.singleton.isPlaying)
            return;
        if (this.pad == null)
        {
            this.pad = ((JumpPad)(UnityEngine.Object.FindObjectOfType(typeof(JumpPad))));
            // Without a pad the ribbon is hidden, and the search repeats next frame.
            if (this.pad == null)
            {
                this.renderer.enabled = false;
                return;
            }
        }
        padTransform = this.pad.transform;
        if (this.follow != null)
        {
            // The ribbon hides whenever the followed object is off the z = 0 plane, judged by an
            // exact comparison; Ball flattens z in its own Update.
            if ((!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.follow.transform.position.z, 0.0F)))
            {
                Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent(typeof(UnityEngine.MeshRenderer)), "enabled", false);
            }
            else
            {
                Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent(typeof(UnityEngine.MeshRenderer)), "enabled", true);
            }
            UnityEngine.Mesh mesh = ((UnityEngine.Mesh)(Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetProperty(this.GetComponent(typeof(UnityEngine.MeshFilter)), "mesh"), typeof(UnityEngine.Mesh))));
            UnityEngine.Vector3 ball = this.follow.transform.position;
            UnityEngine.Vector3 direction = this.follow.rigidbody.velocity;
            UnityEngine.Vector3[] verts = mesh.vertices;
            float signA = 0.0F;
            float signB = 0.0F;
            bool lastVertexFoundA = false;
            bool lastVertexFoundB = false;
            // If nothing is hit, the fade reaches zero at the end of the ribbon.
            int tvFoundEnd = this.numVertices;
            float vbOffset = this.lasttaken ? 0.2f : 0.0F;
            this.lasttaken = false;
            int fromVert = 0;
            // While the ball is in contact or either pad reset flag is set, the prediction is not
            // stepped forward, so the vertex pairs stay around the ball's current position.
            if (((Ball)this.follow.GetComponent(typeof(Ball))).coll || this.pad.reset1 || this.pad.reset2)
            {
                tvFoundEnd = 0;
                lastVertexFoundA = true;
            }
            for (int i = 0; i < this.numVertices; i += 2)
            {
                // The bounce counts within 0.5 past either end of the pad, or 0.7 after a bounce
                // was predicted last frame.
                float jumpPadHitLimit = 0.5f + vbOffset;
                // disTop is the signed distance from the pad's top face along its up axis, and
                // disRight is the position along its right axis. The pad spans from its origin
                // toward -right by localScale.x.
                UnityEngine.Vector3 ballDisplacement = ball - (padTransform.position + padTransform.up * this.pad.offset);
                float disTop = UnityEngine.Vector3.Dot(ballDisplacement, padTransform.up);
                float disRight = UnityEngine.Vector3.Dot(ballDisplacement, padTransform.right);
                // A top-face hit needs disTop to change sign against the previous step, the ball
                // to be within the pad span plus the margin, and the ball to be now below the
                // face. signA starts at 0, so the first step can't trigger it.
                if (disTop * signA < 0 && disRight < jumpPadHitLimit && disRight > -padTransform.localScale.x - jumpPadHitLimit && disTop < 0)
                {
                    // hitTime is the penetration divided by the approach per step. A penetration
                    // of -0.1 with a step movement of -0.4 gives 0.25, which moves the ball back a
                    // quarter step onto the face.
                    float hitTime = UnityEngine.Vector3.Dot(ball - (padTransform.position + padTransform.up * this.pad.offset), padTransform.up) / UnityEngine.Vector3.Dot(direction * this.stepSize, padTransform.up);
                    ball -= direction * this.stepSize * hitTime;
                    // Keeps the along-pad component and reverses the normal component, scaled by
                    // bouncyness.
                    direction = padTransform.right * UnityEngine.Vector3.Dot(direction, padTransform.right) - this.transform.up * UnityEngine.Vector3.Dot(direction, padTransform.up) * this.pad.bouncyness;
                    // Adds the pad's launch along the side the ball came from. The launch is velo
                    // times 0.4 + 0.6·(width/10)³, so a pad 10 wide gets the full velo and a pad 5
                    // wide gets 0.475 of it.
                    direction += padTransform.up * this.pad.velo * (0.4f + 0.6f * UnityEngine.Mathf.Pow(padTransform.localScale.x * 0.1f, 3)) * UnityEngine.Mathf.Sign(signA);
                    // Records the step of the first predicted bounce; a bounce at step 0 leaves it
                    // at 0.
                    if (fromVert == 0)
                        fromVert = i;
                    this.lasttaken = true;
                }
                else
                {
                    // signA updates only when no hit happens, so after a bounce it still holds the
                    // side the ball approached from.
                    signA = disTop;
                }
                // Same test for the bottom face at position - up·offset. It triggers when the ball
                // crosses upward through it, and the launch points along -up.
                ballDisplacement = ball - (padTransform.position - padTransform.up * this.pad.offset);
                disTop = UnityEngine.Vector3.Dot(ballDisplacement, padTransform.up);
                disRight = UnityEngine.Vector3.Dot(ballDisplacement, padTransform.right);
                if (disTop * signB < 0 && disRight < jumpPadHitLimit && disRight > -padTransform.localScale.x - jumpPadHitLimit && disTop > 0)
                {
                    float hitTime = UnityEngine.Vector3.Dot(ball - (padTransform.position - padTransform.up * this.pad.offset), padTransform.up) / UnityEngine.Vector3.Dot(direction * this.stepSize, padTransform.up);
                    ball -= direction * this.stepSize * hitTime;
                    direction = padTransform.right * UnityEngine.Vector3.Dot(direction, padTransform.right) - this.transform.up * UnityEngine.Vector3.Dot(direction, padTransform.up) * this.pad.bouncyness;
                    direction += padTransform.up * this.pad.velo * (0.4f + 0.6f * UnityEngine.Mathf.Pow(padTransform.localScale.x * 0.1f, 3)) * UnityEngine.Mathf.Sign(signB);
                    if (fromVert == 0)
                        fromVert = i;
                    this.lasttaken = true;
                }
                else
                {
                    signB = disTop;
                }
                float speed = direction.magnitude;
                UnityEngine.Vector3 normalized = direction * (1 / speed);
                // (-y, x) is the velocity direction turned 90° in the x-y plane. With width 0.2,
                // moving along +x places the two vertices 0.1 below and above the ball.
                verts[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(verts, i)] = ball - 0.5f * this.width * new UnityEngine.Vector3(-normalized.y, normalized.x, 0);
                verts[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(verts, i + 1)] = ball + 0.5f * this.width * new UnityEngine.Vector3(-normalized.y, normalized.x, 0);
                // After the end point is found, stepping stops and the remaining pairs repeat the
                // last position.
                if (!lastVertexFoundA)
                {
                    UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
                    // Every testRate steps (i = 0, 20, … with the defaults), it simulates testRate
                    // steps ahead and raycasts along that chord. The mask excludes layer 2, which
                    // is Unity's Ignore Raycast layer, and all layers above 7.
                    if (i % (this.testRate * 2) == 0)
                    {
                        Vector3 futureBall = ball;
                        Vector3 futureDirection = direction;
                        for (int k = 0; k < testRate; ++k)
                        {
                            futureBall = futureBall + futureDirection * this.stepSize;
                            futureDirection = futureDirection + UnityEngine.Physics.gravity * this.stepSize;
                        }
                        UnityEngine.Vector3 displacement = futureBall - ball;
                        float magnitude = displacement.magnitude;
                        UnityEngine.Vector3 normalizedDisplacement = displacement * (1 / magnitude);
                        // A non-trigger hit ahead switches on the per-step raycasts for the rest
                        // of this loop.
                        if ((UnityEngine.Physics.Raycast(ball, normalizedDisplacement, out hit, magnitude, ~(1 << 2) & 255)) && (!System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.GetProperty(hit.collider, "isTrigger"))))
                            lastVertexFoundB = true;
                    }
                    // The per-step ray covers only this step's travel, and the first non-trigger
                    // hit sets the fade end to this vertex.
                    if ((lastVertexFoundB && (UnityEngine.Physics.Raycast(ball, normalized, out hit, speed * this.stepSize, ~(1 << 2) & 255) && (!System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.GetProperty(hit.collider, "isTrigger"))))))
                    {
                        lastVertexFoundA = true;
                        tvFoundEnd = i;
                    }
                    // Explicit Euler step: the position advances with the old velocity, then
                    // gravity updates the velocity.
                    ball += direction * this.stepSize;
                    direction += UnityEngine.Physics.gravity * this.stepSize;
                }
            }
            mesh.vertices = verts;
            UnityEngine.Color[] vertColors = new UnityEngine.Color[this.numVertices];
            for (int i = 0; i < this.numVertices; i++)
            {
                vertColors[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(vertColors, i)].r = 1;
                vertColors[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(vertColors, i)].g = 1;
                vertColors[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(vertColors, i)].b = 1;
                // Vertices before the first bounce stay opaque. From fromVert the alpha falls
                // linearly to 0 at tvFoundEnd, so with 10 and 30, vertex 20 gets 0.5.
                if (i < fromVert) vertColors[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(vertColors, i)].a = 1f;
                else
                {
                    float vertexIndex = i;
                    vertColors[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(vertColors, i)].a = UnityEngine.Mathf.Clamp01(1f - (vertexIndex - fromVert) / (tvFoundEnd - fromVert));
                }
            }
            mesh.colors = vertColors;
            // The bounds change every frame as the vertices move, so they are recomputed for
            // culling.
            mesh.RecalculateBounds();
        }
        else
        {
            Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent(typeof(UnityEngine.MeshRenderer)), "enabled", false);
        }
    }

    public virtual void Main()
    {
    }
}
