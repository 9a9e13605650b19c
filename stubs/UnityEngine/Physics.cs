// Stand-in for Unity's physics: colliders with world shapes from their transforms, raycasts and
// overlap queries, a plain Rigidbody (gravity and velocity, stopping at a new contact), trigger
// and collision messages, and joints and wheel colliders that hold what is set on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112, FreezeAll = 126 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>The shape's world bounds.</summary>
		internal virtual Bounds WorldBounds() { return BoxBounds(new Bounds(Vector3.zero, Vector3.one)); }
		/// <summary>Distance along the ray to the shape, or -1; a ray starting inside misses it.</summary>
		internal virtual float Cast(Ray ray, out Vector3 normal) { return BoxCast(new Bounds(Vector3.zero, Vector3.one), ray, out normal); }

		protected Bounds BoxBounds(Bounds local) {
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
			for (int i = 0; i < 8; i++) {
				Vector3 c = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
				Vector3 w = transform.TransformPoint(c);
				lo = Vector3.Min(lo, w);
				hi = Vector3.Max(hi, w);
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
		protected float BoxCast(Bounds local, Ray ray, out Vector3 normal) {
			normal = Vector3.zero;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1E-9f) {
					if (o[i] < local.min[i] || o[i] > local.max[i]) return -1;
					continue;
				}
				float t1 = (local.min[i] - o[i]) / d[i], t2 = (local.max[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Math.Min(tmax, t2);
			}
			if (tmin > tmax || tmin < 0) return -1;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0 ? -1 : 1;
			normal = transform.TransformDirection(n);
			return tmin;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds() { return BoxBounds(new Bounds(center, size)); }
		internal override float Cast(Ray ray, out Vector3 normal) { return BoxCast(new Bounds(center, size), ray, out normal); }
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius {
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		internal override Bounds WorldBounds() { return new Bounds(WorldCenter, Vector3.one * WorldRadius * 2); }
		internal override float Cast(Ray ray, out Vector3 normal) { return SphereCast(WorldCenter, WorldRadius, ray, out normal); }
		internal static float SphereCast(Vector3 c, float r, Ray ray, out Vector3 normal) {
			normal = Vector3.zero;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			if (q < 0) return -1;
			float disc = b * b - q;
			if (disc < 0 || b > 0) return -1;
			float t = -b - (float)Math.Sqrt(disc);
			normal = (ray.GetPoint(t) - c).normalized;
			return t;
		}
	}

	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		public int direction = 1;
		Bounds Local() {
			Vector3 s = Vector3.one * radius * 2;
			s[direction] = Math.Max(height, radius * 2);
			return new Bounds(center, s);
		}
		internal override Bounds WorldBounds() { return BoxBounds(Local()); }
		/// <summary>
		/// The capsule is hit and bounded as its box, so rays strike its corners, unlike Unity's
		/// rounded capsule.
		/// </summary>
		internal override float Cast(Ray ray, out Vector3 normal) { return BoxCast(Local(), ray, out normal); }
	}

	public class Mesh : Object {
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
		Bounds Local() { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one); }
		internal override Bounds WorldBounds() { return BoxBounds(Local()); }
		/// <summary>
		/// Only the mesh's bounds box counts, not its triangles, unlike Unity's MeshCollider.
		/// </summary>
		internal override float Cast(Ray ray, out Vector3 normal) { return BoxCast(Local(), ray, out normal); }
	}

	public class WheelCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public float steerAngle;
		public float motorTorque;
		public float brakeTorque;
		public float rpm { get; internal set; }
		internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2); }
		/// <summary>
		/// The wheel is hit as a sphere of its radius, with no suspension ray. Its pose turns only
		/// by steering, without Unity's suspension travel and spin.
		/// </summary>
		internal override float Cast(Ray ray, out Vector3 normal) { return SphereCollider.SphereCast(transform.TransformPoint(center), radius, ray, out normal); }
		/// <summary>The wheel's transform pose, turned by the steer angle.</summary>
		public void GetWorldPose(out Vector3 pos, out Quaternion quat) {
			pos = transform.TransformPoint(center);
			quat = transform.rotation * Quaternion.Euler(0, steerAngle, 0);
		}
	}

	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		public float sleepThreshold = 0.005f;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Velocity changes at once here, even on kinematic bodies. Unity ignores forces on
		/// kinematic bodies and applies the others at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) {
			switch (mode) {
			case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
			case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
			case ForceMode.Impulse: velocity += force / mass; break;
			case ForceMode.VelocityChange: velocity += force; break;
			}
		}
		/// <summary>
		/// The position is ignored here, so no turning results. Unity also adds torque when the
		/// point is off the centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			Vector3 d = transform.position - explosionPosition;
			float k = explosionRadius > 0 ? 1 - d.magnitude / explosionRadius : 1;
			if (k > 0) AddForce(d.normalized * explosionForce * k, ForceMode.Force);
		}
	}

	public struct ContactPoint {
		public Vector3 point { get; internal set; }
	}

	public class Collision {
		public Vector3 relativeVelocity { get; internal set; }
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		/// <summary>The other side: its body's object where it has one.</summary>
		public GameObject gameObject { get { Rigidbody b = rigidbody; return b != null ? b.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit {
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform {
			get {
				if (collider == null) return null;
				Rigidbody b = rigidbody;
				return b != null ? b.transform : collider.transform;
			}
		}
	}

	public struct JointMotor {
		public float targetVelocity;
		public float force;
	}
	public class Joint : Component {
		public Rigidbody connectedBody;
	}
	public class HingeJoint : Joint {
		public JointMotor motor;
		public bool useMotor;
	}
	public class ConfigurableJoint : Joint {
		public Quaternion targetRotation = Quaternion.identity;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();

		internal static void Reset() { triggerPairs.Clear(); }

		static List<Collider> Live() {
			List<Collider> list = new List<Collider>();
			foreach (GameObject g in Engine.objects) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components) if (c is Collider col && col.enabled) list.Add(col);
			}
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) {
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, float.PositiveInfinity);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
		}
		/// <summary>The nearest collider within the distance; layer 2 (Ignore Raycast) is never hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Live()) {
				if (c.gameObject.layer == 2) continue;
				Vector3 n;
				float t = c.Cast(ray, out n);
				if (t >= 0 && t <= best) {
					best = t;
					found = true;
					hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = c };
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return Live().Where(c => Near(c, position, radius)).ToArray();
		}
		public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius) {
			return Live().Where(c => {
				for (int i = 0; i <= 16; i++) if (Near(c, Vector3.Lerp(point0, point1, i / 16f), radius)) return true;
				return false;
			}).ToArray();
		}
		static bool Near(Collider c, Vector3 p, float r) {
			if (c is SphereCollider s) return (s.WorldCenter - p).magnitude <= s.WorldRadius + r;
			return c.WorldBounds().SqrDistance(p) <= r * r;
		}

		/// <summary>
		/// One fixed step: free bodies fall and move; a body stops where one of its colliders meets a
		/// collider not on a moving body that it did not touch before; then trigger messages.
		/// </summary>
		internal static void Step(float dt) {
			List<Collider> all = Live();
			List<Collider> solid = all.Where(c => !c.isTrigger).ToList();
			Dictionary<Collider, Rigidbody> bodyOf = solid.ToDictionary(c => c, c => c.attachedRigidbody);
			List<Collider> still = solid.Where(c => bodyOf[c] == null || bodyOf[c].isKinematic).ToList();
			Dictionary<Collider, Bounds> stillBounds = still.ToDictionary(c => c, c => c.WorldBounds());
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject g in Engine.objects.ToList()) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components) if (c is Rigidbody b && !b.isKinematic) bodies.Add(b);
			}
			// Moving bodies are tested only against still colliders and stop dead. Unity also
			// collides bodies with each other, bounces or slides them, and honours constraints and
			// centre of mass, which this step never reads.
			foreach (Rigidbody body in bodies) {
				List<Collider> own = solid.Where(c => bodyOf[c] == body).ToList();
				List<(Collider, Collider)> before = Touching(own, still, stillBounds);
				if (body.velocity == Vector3.zero && before.Count > 0) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				List<(Collider, Collider)> fresh = Touching(own, still, stillBounds).Except(before).ToList();
				if (fresh.Count == 0) continue;
				Vector3 rel = body.velocity;
				body.velocity = Vector3.zero;
				foreach ((Collider mine, Collider other) in fresh) {
					Bounds a = mine.WorldBounds(), b = stillBounds[other];
					Vector3 point = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f;
					ContactPoint[] cp = { new ContactPoint { point = point } };
					// Only OnCollisionEnter is sent here; Unity also sends OnCollisionStay and
					// OnCollisionExit.
					Notify(mine, "OnCollisionEnter", new Collision { collider = other, relativeVelocity = rel, contacts = cp });
					Notify(other, "OnCollisionEnter", new Collision { collider = mine, relativeVelocity = -rel, contacts = cp });
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			// Trigger pairs form whether or not either side has a Rigidbody; Unity sends trigger
			// messages only when one of them does.
			List<Collider> triggers = all.Where(c => c.isTrigger).ToList();
			foreach (Collider t in triggers) {
				Bounds tb = t.WorldBounds();
				foreach (Collider c in all) {
					if (c == t || c.gameObject == t.gameObject || !tb.Intersects(c.WorldBounds())) continue;
					if (c.isTrigger && now.Contains((c, t))) continue;
					now.Add((t, c));
				}
			}
			foreach ((Collider, Collider) p in triggerPairs.Where(p => !now.Contains(p)).ToList()) Pair(p, "OnTriggerExit");
			foreach ((Collider, Collider) p in now.Where(p => !triggerPairs.Contains(p)).ToList()) Pair(p, "OnTriggerEnter");
			foreach ((Collider, Collider) p in now.Where(p => triggerPairs.Contains(p)).ToList()) Pair(p, "OnTriggerStay");
			triggerPairs = now;
		}

		static List<(Collider, Collider)> Touching(List<Collider> own, List<Collider> still, Dictionary<Collider, Bounds> stillBounds) {
			List<(Collider, Collider)> list = new List<(Collider, Collider)>();
			foreach (Collider mine in own) {
				Bounds b = mine.WorldBounds();
				foreach (Collider other in still) if (other.gameObject != mine.gameObject && b.Intersects(stillBounds[other])) list.Add((mine, other));
			}
			return list;
		}

		static void Pair((Collider, Collider) p, string message) {
			if (p.Item1.destroyed || p.Item2.destroyed) return;
			Notify(p.Item1, message, p.Item2);
			Notify(p.Item2, message, p.Item1);
		}

		/// <summary>A physics message goes to the collider's object and to its body's object.</summary>
		static void Notify(Collider c, string message, object arg) {
			Engine.SendAll(c.gameObject, message, arg);
			Rigidbody b = c.attachedRigidbody;
			if (b != null && b.gameObject != c.gameObject) Engine.SendAll(b.gameObject, message, arg);
		}
	}
}
