// Stand-in for UnityEngine's 2D colliders, Rigidbody2D, Collision2D and RaycastHit2D (no Unity here): shapes are worked out in world space from the transform.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		/// World axis-aligned box of the shape; z is the transform's, depth 0.
		public Bounds bounds
		{
			get
			{
				Shape2D s = Shape();
				return new Bounds(new Vector3((s.min.x + s.max.x) * 0.5f, (s.min.y + s.max.y) * 0.5f, s.z), new Vector3(s.max.x - s.min.x, s.max.y - s.min.y, 0f));
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			return Shape().Contains(point);
		}

		internal virtual Shape2D Shape()
		{
			return Shape2D.Polygons(transform, offset, new List<Vector2[]>());
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Shape2D Shape()
		{
			float x = size.x * 0.5f, y = size.y * 0.5f;
			Vector2[] box = { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
			return Shape2D.Polygons(transform, offset, new List<Vector2[]> { box });
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Shape2D Shape()
		{
			Vector3 s = PhysicsWorld.LossyScale(transform);
			return Shape2D.Circle(transform, offset, radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)));
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		// Local paths; none yet means the outline is taken from the sprite shown (its box) once there is one, as Unity does when the collider is added.
		List<Vector2[]> paths;

		List<Vector2[]> Paths()
		{
			if (paths != null) return paths;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr == null || sr.sprite == null) return new List<Vector2[]>();
			Bounds b = sr.sprite.bounds;
			paths = new List<Vector2[]> { new Vector2[] { new Vector2(b.min.x, b.min.y), new Vector2(b.max.x, b.min.y), new Vector2(b.max.x, b.max.y), new Vector2(b.min.x, b.max.y) } };
			return paths;
		}

		public int pathCount
		{
			get { return Paths().Count; }
			set
			{
				List<Vector2[]> p = Paths();
				paths = p;
				while (p.Count > value) p.RemoveAt(p.Count - 1);
				while (p.Count < value) p.Add(new Vector2[0]);
			}
		}

		/// Path 0.
		public Vector2[] points
		{
			get { return pathCount > 0 ? GetPath(0) : new Vector2[0]; }
			set { paths = new List<Vector2[]> { (Vector2[])value.Clone() }; }
		}

		public Vector2[] GetPath(int index)
		{
			return (Vector2[])Paths()[index].Clone();
		}

		public void SetPath(int index, Vector2[] points)
		{
			if (index >= pathCount) pathCount = index + 1;
			paths[index] = (Vector2[])points.Clone();
		}

		public int GetTotalPointCount()
		{
			int n = 0;
			foreach (Vector2[] p in Paths()) n += p.Length;
			return n;
		}

		internal override Shape2D Shape()
		{
			return Shape2D.Polygons(transform, offset, Paths());
		}

		protected internal override Component CloneComponent()
		{
			PolygonCollider2D c = (PolygonCollider2D)base.CloneComponent();
			if (paths != null) c.paths = paths.ConvertAll(p => (Vector2[])p.Clone());
			return c;
		}
	}

	/// Moves its object by velocity (and gravity unless kinematic) at each physics step while awake; no collision response.
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1f;
		public float mass = 1f;
		Vector2 v, force, moveTo;
		bool sleeping, moving;

		public Vector2 velocity
		{
			get { return v; }
			set { v = value; sleeping = false; }
		}

		public void Sleep()
		{
			sleeping = true;
			v = Vector2.zero;
		}

		public void WakeUp()
		{
			sleeping = false;
		}

		public bool IsSleeping()
		{
			return sleeping;
		}

		public bool IsAwake()
		{
			return !sleeping;
		}

		public void AddForce(Vector2 f)
		{
			force += f;
			sleeping = false;
		}

		/// Put there at the next physics step.
		public void MovePosition(Vector2 position)
		{
			moveTo = position;
			moving = true;
		}

		internal void Simulate(float dt)
		{
			Vector3 p = transform.position;
			if (moving)
			{
				p = new Vector3(moveTo.x, moveTo.y, p.z);
				moving = false;
			}
			if (!sleeping)
			{
				if (!isKinematic) v += (Physics2D.gravity * gravityScale + force * (1f / mass)) * dt;
				p += new Vector3(v.x, v.y, 0f) * dt;
			}
			force = Vector2.zero;
			if (p != transform.position) transform.position = p;
		}
	}

	/// What one object's OnCollision*2D gets: collider is the other one.
	public class Collision2D
	{
		public Collider2D collider;
		public Collider2D otherCollider;
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Vector2 normal;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}
}
