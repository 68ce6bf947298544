// Stand-in for UnityEngine's 2D colliders, Rigidbody2D, Collision2D and RaycastHit2D (no Unity here): shapes are worked out in world space from the transform.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector2 offset;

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
		Vector2 v;
		bool sleeping;

		public void Sleep()
		{
			sleeping = true;
			v = Vector2.zero;
		}

		internal void Simulate(float dt)
		{
			Vector3 p = transform.position;
			if (!sleeping)
			{
				if (!isKinematic) v += Physics2D.gravity * gravityScale * dt;
				p += new Vector3(v.x, v.y, 0f) * dt;
			}
			if (p != transform.position) transform.position = p;
		}
	}

	/// What one object's OnCollision*2D gets: collider is the other one.
	public class Collision2D
	{
		public Collider2D collider;
		public Collider2D otherCollider;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Vector2 normal;
		public float distance;
	}
}
