// Stand-in for Unity's physics (not Unity's code), plain: box colliders, raycasts against them, a
// character controller that stands on the box under it, and bodies that move by their velocity (no
// gravity, no bounce). Contacts are overlaps of the colliders' world bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public abstract class Collider : Component {
		public bool isTrigger;

		public Rigidbody attachedRigidbody => GetComponent<Rigidbody> ();

		internal abstract void Bounds (out Vector3 min, out Vector3 max);
	}

	/// <summary>A box of size about center, turned with its transform.</summary>
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3 (1, 1, 1);

		Vector3 worldCenter => transform.position + transform.rotation * center;

		internal override void Bounds (out Vector3 min, out Vector3 max)
		{
			Quaternion r = transform.rotation;
			Vector3 x = r * new Vector3 (size.x / 2, 0, 0), y = r * new Vector3 (0, size.y / 2, 0), z = r * new Vector3 (0, 0, size.z / 2);
			Vector3 extent = new Vector3 (Mathf.Abs (x.x) + Mathf.Abs (y.x) + Mathf.Abs (z.x), Mathf.Abs (x.y) + Mathf.Abs (y.y) + Mathf.Abs (z.y), Mathf.Abs (x.z) + Mathf.Abs (y.z) + Mathf.Abs (z.z));
			min = worldCenter - extent;
			max = worldCenter + extent;
		}

		/// <summary>Where the ray enters the box, in the box's axes; a ray that starts inside misses.</summary>
		internal bool Raycast (Ray ray, out float distance, out Vector3 normal)
		{
			Quaternion inverse = Quaternion.Inverse (transform.rotation);
			Vector3 o = inverse * (ray.origin - worldCenter), d = inverse * ray.direction, h = size / 2;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs (d[i]) < 1e-7f) {
					if (Mathf.Abs (o[i]) > h[i])
						far = -1;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (Mathf.Min (t1, t2) > near) {
					near = Mathf.Min (t1, t2);
					axis = i;
				}
				far = Mathf.Min (far, System.Math.Max (t1, t2));
			}
			distance = near;
			normal = transform.rotation * ((axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward) * -Mathf.Sign (d[axis]));
			return near >= 0 && near <= far;
		}
	}

	/// <summary>An upright body whose feet are at its transform's position.</summary>
	public class CharacterController : Collider {
		const float radius = 0.5f, height = 2, stepOffset = 0.5f;

		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		internal override void Bounds (out Vector3 min, out Vector3 max)
		{
			min = transform.position - new Vector3 (radius, 0, radius);
			max = transform.position + new Vector3 (radius, height, radius);
		}

		/// <summary>
		/// Moves by motion, never ending below the top of the solid box under it (the highest within
		/// stepOffset above its feet): it stands there and is grounded. OnControllerColliderHit then
		/// goes to its object for that box and for each other solid box that it overlaps.
		/// </summary>
		public void Move (Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			Ray down = new Ray (new Vector3 (to.x, System.Math.Max (from.y, to.y) + stepOffset, to.z), Vector3.down);
			isGrounded = Physics.Cast (down, float.PositiveInfinity, out RaycastHit under) && to.y <= under.point.y + 0.001f;
			if (isGrounded)
				to.y = under.point.y;
			transform.position = to;
			velocity = (to - from) / Time.deltaTime;
			IEnumerable<Collider> touched = Object.FindObjectsOfType<BoxCollider> ().Where (b => !b.isTrigger && b != under.collider && Physics.Overlap (this, b));
			if (isGrounded)
				touched = touched.Prepend (under.collider);
			foreach (Collider box in touched.ToArray ())
				Engine.Broadcast (gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = box, controller = this });
		}
	}

	/// <summary>Mass 1; a body that is not kinematic moves by its velocity each frame.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;

		public Vector3 position { get => transform.position; set => transform.position = value; }

		public void AddForce (Vector3 force) => velocity += force * Time.fixedDeltaTime;
		public void AddRelativeForce (Vector3 force) => AddForce (transform.rotation * force);
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider.transform;
	}

	public class ControllerColliderHit {
		public Collider collider { get; internal set; }
		public CharacterController controller { get; internal set; }
		public GameObject gameObject => collider.gameObject;
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();

		public static bool Raycast (Ray ray, out RaycastHit hitInfo) => Cast (ray, float.PositiveInfinity, out hitInfo);
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) => Cast (ray, maxDistance, out hitInfo);
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Cast (new Ray (origin, direction), maxDistance, out hitInfo);

		/// <summary>The nearest solid box that the ray enters within maxDistance.</summary>
		internal static bool Cast (Ray ray, float maxDistance, out RaycastHit hitInfo)
		{
			hitInfo = default;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider> ())
				if (!box.isTrigger && box.Raycast (ray, out float distance, out Vector3 normal) && distance <= maxDistance) {
					maxDistance = distance;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, normal = normal, distance = distance, collider = box };
				}
			return hitInfo.collider != null;
		}

		internal static bool Overlap (Collider a, Collider b)
		{
			a.Bounds (out Vector3 aMin, out Vector3 aMax);
			b.Bounds (out Vector3 bMin, out Vector3 bMax);
			for (int i = 0; i < 3; i++)
				if (aMin[i] >= bMax[i] - 0.001f || bMin[i] >= aMax[i] - 0.001f)
					return false;
			return true;
		}

		/// <summary>
		/// Moves the bodies, then sends each contact of a body or a character controller with a box to
		/// both objects: OnTriggerEnter, then OnTriggerStay, with a trigger; OnCollisionEnter, then
		/// OnCollisionStay, between a body and a solid box.
		/// </summary>
		internal static void Simulate ()
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			foreach (GameObject go in Engine.objects.ToArray ()) {
				Rigidbody body = go.GetComponent<Rigidbody> ();
				if (!go.activeInHierarchy || !body && !go.GetComponent<CharacterController> ())
					continue;
				if (body && !body.isKinematic)
					go.transform.position += body.velocity * Time.deltaTime;
				foreach (Collider a in go.components.OfType<Collider> ().ToArray ())
					foreach (BoxCollider b in Object.FindObjectsOfType<BoxCollider> ()) {
						bool trigger = a.isTrigger || b.isTrigger;
						if (b.gameObject == go || !trigger && !body || now.Contains ((b, a)) || !Overlap (a, b))
							continue;
						now.Add ((a, b));
						string message = (trigger ? "OnTrigger" : "OnCollision") + (contacts.Contains ((a, b)) || contacts.Contains ((b, a)) ? "Stay" : "Enter");
						Engine.Broadcast (go, message, trigger ? (object)b : new Collision { gameObject = b.gameObject });
						Engine.Broadcast (b.gameObject, message, trigger ? (object)a : new Collision { gameObject = go });
					}
			}
			contacts = now;
		}
	}
}
