// Stand-in for UnityEngine's 3D colliders, Collision and Physics (no Unity here): colliders are world boxes worked out from the transform.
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

	/// What one object's OnCollision* gets: collider is the other one.
	public class Collision
	{
		public Collider collider;
	}

	public static class Physics
	{
		public const int AllLayers = -1;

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
}
