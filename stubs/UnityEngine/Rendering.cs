// Stand-in for UnityEngine's renderers, meshes and sprites (no Unity here): they hold their state, and bounds are worked out from the transform.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;

		/// World axis-aligned bounds; a point at the transform for a plain renderer.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// World AABB of a local box (rotation and scale of every parent applied).
		internal Bounds WorldBounds(Bounds local)
		{
			Vector3 min = local.min, max = local.max;
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = ToWorld(transform, new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
				lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
				hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		static Vector3 ToWorld(Transform t, Vector3 p)
		{
			for (; t != null; t = t.parent)
			{
				Vector3 s = t.localScale;
				p = Rotate(t.localRotation, new Vector3(p.x * s.x, p.y * s.y, p.z * s.z)) + t.localPosition;
			}
			return p;
		}

		// v + 2w(q x v) + 2 q x (q x v)
		static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 c = Cross(u, v);
			return v + c * (2f * q.w) + Cross(u, c) * 2f;
		}

		static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds
		{
			get { return sprite == null ? base.bounds : WorldBounds(sprite.bounds); }
		}
	}

	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				return f == null || f.sharedMesh == null ? base.bounds : WorldBounds(f.sharedMesh.bounds);
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool ownsMesh;

		/// This object's own copy of the shared mesh, made on first use (a new mesh when there is none).
		public Mesh mesh
		{
			get
			{
				if (!ownsMesh || sharedMesh == null)
				{
					sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
					ownsMesh = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; ownsMesh = false; }
		}

		protected internal override Component CloneComponent()
		{
			MeshFilter c = (MeshFilter)base.CloneComponent();
			c.ownsMesh = false;
			return c;
		}
	}

	public class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];
		Vector2[] mUv = new Vector2[0];

		// Like Unity, the getters hand out copies.
		public Vector3[] vertices { get { return (Vector3[])mVertices.Clone(); } set { mVertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])mUv.Clone(); } set { mUv = (Vector2[])value.Clone(); } }

		/// Local bounds of the vertices.
		public Bounds bounds
		{
			get
			{
				if (mVertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 lo = mVertices[0], hi = mVertices[0];
				foreach (Vector3 v in mVertices)
				{
					lo = new Vector3(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y), Mathf.Min(lo.z, v.z));
					hi = new Vector3(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y), Mathf.Max(hi.z, v.z));
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}

		internal Mesh Copy()
		{
			Mesh m = (Mesh)MemberwiseClone();
			m.name = name + " Instance";
			return m;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// Pivot in pixels from the rect's bottom-left corner.
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;

		/// pivot is normalised (0..1) over the rect.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.pixelsPerUnit = pixelsPerUnit;
			s.name = texture != null ? texture.name : "";
			return s;
		}

		/// Local bounds in world units around the pivot.
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				Vector3 centre = new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(centre, size);
			}
		}
	}
}
