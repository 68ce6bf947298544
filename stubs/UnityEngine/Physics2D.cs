// Stand-in for UnityEngine's Physics2D (no Unity here): ray and point queries against the live 2D colliders' world shapes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers = true;

		/// Hits nearest first (then smallest z). A zero direction tests the origin point only.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			float len = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
			Vector2 d = len > 1e-6f ? new Vector2(direction.x / len, direction.y / len) : Vector2.zero;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Live(layerMask, queriesHitTriggers))
			{
				float t;
				Vector2 n;
				if (c.Shape().Ray(origin, d, distance, out t, out n))
					hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t });
			}
			return hits.OrderBy(h => h.distance).ThenBy(h => h.collider.transform.position.z).ToArray();
		}

		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
			int n = Mathf.Min(hits.Length, results.Length);
			System.Array.Copy(hits, results, n);
			return n;
		}

		/// Enabled 2D colliders on active objects in the mask's layers.
		internal static List<Collider2D> Live(int layerMask, bool withTriggers)
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c != null && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && (withTriggers || !c.isTrigger))
					list.Add(c);
			return list;
		}
	}

	/// A 2D collider's world shape: a circle (radius >= 0) or polygon paths (even-odd inside), with its box.
	internal class Shape2D
	{
		public Vector2 center;
		public float radius = -1f;
		public List<Vector2[]> paths;
		public Vector2 min, max;
		public float z;

		internal static Shape2D Polygons(Transform t, Vector2 offset, List<Vector2[]> local)
		{
			Shape2D s = new Shape2D { paths = new List<Vector2[]>(), z = t.position.z };
			Vector3 p0 = t.position;
			s.min = s.max = new Vector2(p0.x, p0.y);
			bool first = true;
			foreach (Vector2[] path in local)
			{
				Vector2[] w = new Vector2[path.Length];
				for (int i = 0; i < path.Length; i++)
				{
					Vector3 p = PhysicsWorld.ToWorld(t, new Vector3(path[i].x + offset.x, path[i].y + offset.y, 0f));
					w[i] = new Vector2(p.x, p.y);
					s.min = first ? w[i] : new Vector2(Mathf.Min(s.min.x, p.x), Mathf.Min(s.min.y, p.y));
					s.max = first ? w[i] : new Vector2(Mathf.Max(s.max.x, p.x), Mathf.Max(s.max.y, p.y));
					first = false;
				}
				s.paths.Add(w);
			}
			return s;
		}

		bool IsCircle { get { return radius >= 0f; } }

		public bool Contains(Vector2 p)
		{
			if (p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y) return false;
			if (IsCircle) return Sq(p - center) <= radius * radius;
			bool inside = false;
			foreach (Vector2[] path in paths)
				for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
					if ((path[i].y > p.y) != (path[j].y > p.y) && p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
						inside = !inside;
			return inside;
		}

		public static bool Overlap(Shape2D a, Shape2D b)
		{
			if (a.max.x < b.min.x || b.max.x < a.min.x || a.max.y < b.min.y || b.max.y < a.min.y) return false;
			if (a.IsCircle && b.IsCircle) return Sq(a.center - b.center) <= (a.radius + b.radius) * (a.radius + b.radius);
			if (a.IsCircle) return b.TouchesCircle(a.center, a.radius);
			if (b.IsCircle) return a.TouchesCircle(b.center, b.radius);
			foreach (Vector2[] path in a.paths) foreach (Vector2 p in path) if (b.Contains(p)) return true;
			foreach (Vector2[] path in b.paths) foreach (Vector2 p in path) if (a.Contains(p)) return true;
			foreach (Vector2[] pa in a.paths)
				for (int i = 0; i < pa.Length; i++)
					foreach (Vector2[] pb in b.paths)
						for (int j = 0; j < pb.Length; j++)
						{
							float t, u;
							if (Cross(pa[(i + 1) % pa.Length] - pa[i], pb[(j + 1) % pb.Length] - pb[j], pb[j] - pa[i], out t, out u) && t <= 1f) return true;
						}
			return false;
		}

		bool TouchesCircle(Vector2 c, float r)
		{
			if (Contains(c)) return true;
			foreach (Vector2[] path in paths)
				for (int i = 0; i < path.Length; i++)
				{
					Vector2 p = path[i], e = path[(i + 1) % path.Length] - p;
					float l = Sq(e);
					float k = l > 0f ? Mathf.Clamp01(((c.x - p.x) * e.x + (c.y - p.y) * e.y) / l) : 0f;
					if (Sq(p + e * k - c) <= r * r) return true;
				}
			return false;
		}

		/// Distance along d (unit, or zero for a point test) to where the ray enters the shape; 0 when it starts inside.
		public bool Ray(Vector2 o, Vector2 d, float maxDistance, out float t, out Vector2 normal)
		{
			t = 0f;
			normal = -d;
			if (Contains(o)) return true;
			if (d == Vector2.zero) return false;
			t = float.PositiveInfinity;
			if (IsCircle)
			{
				Vector2 f = o - center;
				float b = f.x * d.x + f.y * d.y, disc = b * b - (Sq(f) - radius * radius);
				if (disc < 0f || -b - Mathf.Sqrt(disc) < 0f) return false;
				t = -b - Mathf.Sqrt(disc);
				Vector2 n = o + d * t - center;
				normal = n * (1f / Mathf.Max(radius, 1e-6f));
			}
			else
			{
				foreach (Vector2[] path in paths)
					for (int i = 0; i < path.Length; i++)
					{
						Vector2 e = path[(i + 1) % path.Length] - path[i];
						float s, u;
						if (Cross(d, e, path[i] - o, out s, out u) && s < t)
						{
							t = s;
							float l = Mathf.Sqrt(Sq(e));
							normal = new Vector2(e.y / l, -e.x / l);
							if (normal.x * d.x + normal.y * d.y > 0f) normal = -normal;
						}
					}
			}
			return t <= maxDistance;
		}

		// Segment/ray a (from origin) against segment b starting at offset w: a-parameter t >= 0, b-parameter u in [0,1].
		static bool Cross(Vector2 a, Vector2 b, Vector2 w, out float t, out float u)
		{
			float den = a.x * b.y - a.y * b.x;
			t = u = 0f;
			if (Mathf.Abs(den) < 1e-9f) return false;
			t = (w.x * b.y - w.y * b.x) / den;
			u = (w.x * a.y - w.y * a.x) / den;
			return t >= 0f && u >= 0f && u <= 1f;
		}

		static float Sq(Vector2 v)
		{
			return v.x * v.x + v.y * v.y;
		}
	}
}
