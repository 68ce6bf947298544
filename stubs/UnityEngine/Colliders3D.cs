// Stand-in for UnityEngine's 3D colliders, Collision, RaycastHit, Physics and LayerMask (no Unity here): colliders are world boxes worked out from the transform.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		public override Bounds bounds { get { return PhysicsWorld.WorldBox(transform, center - size * 0.5f, center + size * 0.5f); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = PhysicsWorld.LossyScale(transform);
				float r = 2f * radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(PhysicsWorld.ToWorld(transform, center), new Vector3(r, r, r));
			}
		}
	}

	/// What one object's OnCollision* gets: collider is the other one.
	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		/// Hits of the ray with the colliders' world boxes, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 ro = ray.origin, rd = ray.direction;
			float[] o = { ro.x, ro.y, ro.z }, d = { rd.x, rd.y, rd.z };
			foreach (Collider c in Live(layerMask))
			{
				Bounds b = c.bounds;
				Vector3 bl = b.min, bh = b.max;
				float[] lo = { bl.x, bl.y, bl.z }, hi = { bh.x, bh.y, bh.z };
				float near = 0f, far = maxDistance;
				int axis = -1;
				bool hit = true;
				for (int i = 0; i < 3 && hit; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-9f)
					{
						hit = o[i] >= lo[i] && o[i] <= hi[i];
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					if (Mathf.Min(t1, t2) > near)
					{
						near = Mathf.Min(t1, t2);
						axis = i;
					}
					far = Mathf.Min(far, Mathf.Max(t1, t2));
					hit = near <= far;
				}
				if (!hit) continue;
				// Face normal of the entry side; zero when the ray starts inside.
				Vector3 n = axis < 0 ? Vector3.zero : new Vector3(axis == 0 ? -Mathf.Sign(d[0]) : 0f, axis == 1 ? -Mathf.Sign(d[1]) : 0f, axis == 2 ? -Mathf.Sign(d[2]) : 0f);
				hits.Add(new RaycastHit { collider = c, point = ro + rd * near, normal = n, distance = near });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		/// Enabled colliders on active objects in the mask's layers.
		internal static List<Collider> Live(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c != null && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
					list.Add(c);
			return list;
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layer names; the rest are unnamed.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}

		public static int NameToLayer(string layerName)
		{
			return layerName == null ? -1 : System.Array.IndexOf(names, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
				if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
			return mask;
		}
	}
}
