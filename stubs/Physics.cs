// Stands in for the engine (UnityEngine): plain physics. Bodies fall under gravity and move by their
// velocity; colliders are axis-aligned boxes from the transform's position and scale and raise trigger
// messages when they overlap. No solver: solid collisions are sent by the host (Host.Collide).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool isKinematic;
		internal Vector3 force;
		public void AddForce(Vector3 f) => force += f;
		/// <summary>
		/// Divides by mass and applies the change at once; Unity divides torque by the body's
		/// inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 torque) => angularVelocity += torque / mass * Time.deltaTime;
		public void AddForceAtPosition(Vector3 f, Vector3 position)
		{
			AddForce(f);
			AddTorque(Vector3.Cross(position - transform.position, f));
		}
		/// <summary>
		/// Does nothing, because bodies here never sleep.
		/// </summary>
		public void WakeUp() { }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
		/// <summary>
		/// Size comes from the transform's scale alone, so a sphere or mesh collider is also a box
		/// here; Unity uses the collider's own size, radius or mesh.
		/// </summary>
		internal Vector3 extents { get { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f; } }
		internal bool Overlaps(Collider o)
		{
			Vector3 d = transform.position - o.transform.position, e = extents + o.extents;
			return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y && Mathf.Abs(d.z) <= e.z;
		}
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }
	public class MeshCollider : Collider { }
	public class HingeJoint : Component { }

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Transform transform;
		public GameObject gameObject;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
		internal Collision(GameObject other, GameObject self, Vector3 normal, Vector3 point)
		{
			gameObject = other;
			transform = other.transform;
			collider = other.collider;
			rigidbody = collider ? collider.attachedRigidbody : other.rigidbody;
			contacts = new[] { new ContactPoint { point = point, normal = normal } };
			Rigidbody mine = self.collider ? self.collider.attachedRigidbody : self.rigidbody;
			relativeVelocity = (rigidbody ? rigidbody.velocity : Vector3.zero) - (mine ? mine.velocity : Vector3.zero);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add((a, b)); ignored.Add((b, a)); }
		public static bool GetIgnoreCollision(Collider a, Collider b) => ignored.Contains((a, b));

		internal static void Simulate(float dt)
		{
			foreach (var rb in Host.Live().SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
			{
				if (!rb.isKinematic)
				{
					ConstantForce cf = rb.constantForce;
					Vector3 f = rb.force + (cf && cf.enabled ? cf.force : Vector3.zero);
					// Gravity acts on each body that is not kinematic, with no useGravity switch,
					// and angularVelocity never turns the body, unlike in Unity.
					rb.velocity += (gravity + f / rb.mass) * dt;
					rb.transform.position += rb.velocity * dt;
				}
				rb.force = Vector3.zero;
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) =>
			Raycast(ray.origin, ray.direction, out hit, distance, layerMask);

		/// <summary>Hits the nearest active collider box in front of the origin (not one that holds it).</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default;
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (var c in Host.Live().Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled))
			{
				Vector3 lo = c.transform.position - c.extents, hi = c.transform.position + c.extents;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				Vector3 normal = Vector3.zero;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
					float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
					float a = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z, b = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
					if (Mathf.Abs(v) < 1e-8f) { miss = o < a || o > b; continue; }
					float t1 = (a - o) / v, t2 = (b - o) / v;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > near)
					{
						near = t1;
						normal = new Vector3(axis == 0 ? -Mathf.Sign(v) : 0, axis == 1 ? -Mathf.Sign(v) : 0, axis == 2 ? -Mathf.Sign(v) : 0);
					}
					if (t2 < far) far = t2;
				}
				if (miss || near > far || near < 0 || near > best) continue;
				best = near;
				hit = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = c };
			}
			return hit.collider != null;
		}
	}
}
