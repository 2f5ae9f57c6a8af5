// Stand-in for Unity physics: colliders as world boxes, Rigidbody velocity moves, trigger/collision enter-exit, raycasts.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		internal virtual Vector3 LocalCenter
		{
			get { return Vector3.zero; }
		}

		internal virtual Vector3 LocalExtents
		{
			get { return Vector3.zero; }
		}

		internal bool Usable
		{
			get { return enabled && !destroyed && owner.activeInHierarchy; }
		}

		// Axis-aligned box around the transformed local box.
		internal Bounds WorldBounds()
		{
			Transform t = transform;
			Vector3 c = LocalCenter;
			Vector3 e = LocalExtents;
			Bounds b = new Bounds(t.TransformPoint(c - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				b.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			}
			return b;
		}

		// The nearest Rigidbody on this object or a parent, as Unity attaches colliders.
		internal Rigidbody AttachedRigidbody()
		{
			for (Transform t = transform; (object)t != null; t = t.parentTransform)
			{
				Rigidbody rb = t.owner.GetComponent<Rigidbody>();
				if ((object)rb != null)
				{
					return rb;
				}
			}
			return null;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override Vector3 LocalExtents
		{
			get { return size * 0.5f; }
		}
	}

	// Upright (along y), centred on its object.
	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2f;

		/// <summary>
		/// Unity's CapsuleCollider also has a center and a direction, so it can be offset or laid
		/// along x or z; this stub always gives an upright box of radius by half height, centred on
		/// the object.
		/// </summary>
		internal override Vector3 LocalExtents
		{
			get { return new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius); }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public struct LayerMask
	{
		private static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		static LayerMask()
		{
			Reset();
		}

		public static int NameToLayer(string layerName)
		{
			foreach (KeyValuePair<int, string> pair in names)
			{
				if (pair.Value == layerName)
				{
					return pair.Key;
				}
			}
			return -1;
		}

		internal static void Add(int index, string name)
		{
			names[index] = name;
		}

		internal static void Reset()
		{
			names.Clear();
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
		}
	}

	public static class Physics
	{
		private const int DefaultRaycastLayers = ~(1 << 2);
		private static readonly HashSet<int> ignoredLayers = new HashSet<int>();
		private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignoredLayers.Add(layer1 * 32 + layer2);
			ignoredLayers.Add(layer2 * 32 + layer1);
		}

		// Against the world boxes of enabled colliders (triggers included) not on Ignore Raycast; colliders containing the origin are skipped, as in Unity.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Component c in Engine.components)
			{
				Collider col = c as Collider;
				if ((object)col == null || !col.Usable || (DefaultRaycastLayers & (1 << col.owner.layer)) == 0)
				{
					continue;
				}
				// Hits are tested against the axis-aligned world box, so a rotated box or a
				// capsule is hit at its bounding box, unlike Unity, which tests the collider's
				// true shape.
				Bounds b = col.WorldBounds();
				float d;
				if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > distance)
				{
					continue;
				}
				distance = d;
				hit = true;
				hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = col };
			}
			return hit;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			Vector3 d = end - start;
			if (d.sqrMagnitude == 0f)
			{
				hitInfo = new RaycastHit();
				return false;
			}
			return Raycast(new Ray(start, d), out hitInfo, d.magnitude);
		}

		internal static void Reset()
		{
			ignoredLayers.Clear();
			contacts.Clear();
		}

		// One physics step: move rigidbodies, then send enter/exit for pairs that began/stopped overlapping.
		internal static void Simulate()
		{
			float dt = Time.deltaTime;
			List<Collider> list = new List<Collider>();
			foreach (Component c in Engine.components.ToArray())
			{
				Rigidbody rb = c as Rigidbody;
				if ((object)rb != null && !rb.destroyed && rb.owner.activeInHierarchy && dt > 0f)
				{
					// Velocity is applied as it stands, with no gravity and no push-apart, so
					// bodies pass through each other, unlike Unity, where useGravity is on by
					// default and solid colliders are kept from overlapping.
					rb.transform.position += rb.velocity * dt;
				}
			}
			foreach (Component c in Engine.components)
			{
				if (c is Collider && ((Collider)c).Usable)
				{
					list.Add((Collider)c);
				}
			}
			int n = list.Count;
			Bounds[] bounds = new Bounds[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				bounds[i] = list[i].WorldBounds();
				bodies[i] = list[i].AttachedRigidbody();
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
			{
				if ((object)bodies[i] == null)
				{
					continue;
				}
				for (int j = 0; j < n; j++)
				{
					if (j == i || ((object)bodies[j] != null && j < i) || (object)bodies[i] == (object)bodies[j]
						|| ignoredLayers.Contains(list[i].owner.layer * 32 + list[j].owner.layer) || !Overlap(bounds[i], bounds[j]))
					{
						continue;
					}
					now.Add(i < j ? (list[i], list[j]) : (list[j], list[i]));
				}
			}
			HashSet<(Collider, Collider)> before = contacts;
			contacts = now;
			foreach ((Collider, Collider) pair in now)
			{
				if (!before.Contains(pair))
				{
					Contact(pair.Item1, pair.Item2, true);
				}
			}
			// A collider disabled or destroyed while touching gets no exit, as in Unity.
			foreach ((Collider, Collider) pair in before)
			{
				if (!now.Contains(pair) && pair.Item1.Usable && pair.Item2.Usable)
				{
					Contact(pair.Item1, pair.Item2, false);
				}
			}
		}

		private static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		// Triggers get the other collider; src's OnCollisionEnter takes no Collision, so none is made.
		private static void Contact(Collider a, Collider b, bool enter)
		{
			if (a.isTrigger || b.isTrigger)
			{
				string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
				Notify(a, message, b);
				Notify(b, message, a);
			}
			else if (enter)
			{
				// Solid pairs get only OnCollisionEnter; this stub sends no OnCollisionExit and no
				// Stay messages of either kind, unlike Unity, which sends them.
				Notify(a, "OnCollisionEnter", null);
				Notify(b, "OnCollisionEnter", null);
			}
		}

		// To the collider's object and, when its Rigidbody sits on a parent, to that object too.
		private static void Notify(Collider self, string message, object other)
		{
			Engine.Send(self.owner, message, other, true, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.AttachedRigidbody();
			if ((object)rb != null && (object)rb.owner != self.owner)
			{
				Engine.Send(rb.owner, message, other, true, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
