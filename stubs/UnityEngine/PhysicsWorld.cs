// Stand-in for Unity's physics step (no Unity here): the host calls Step every fixed step; it moves rigidbodies, finds touching collider pairs and sends the enter/stay/exit messages.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PhysicsWorld
	{
		/// <summary>
		/// Step always moves bodies by this fixed 0.02 s and ignores Time.fixedDeltaTime, whereas
		/// Unity's physics steps by Time.fixedDeltaTime.
		/// </summary>
		internal const float FixedStep = 0.02f;

		class Contact
		{
			public Component a, b;
			public GameObject ga, gb;
			public bool trigger;
		}

		// Pairs that touched at the last step, by their instance ids.
		static Dictionary<long, Contact> touching = new Dictionary<long, Contact>();

		internal static void Step()
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
				if (body != null && body.gameObject.activeInHierarchy) body.Simulate(FixedStep);

			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			List<Collider2D> c2 = Physics2D.Live(Physics2D.AllLayers, true);
			List<Shape2D> s2 = c2.ConvertAll(c => c.Shape());
			for (int i = 0; i < c2.Count; i++)
				for (int j = i + 1; j < c2.Count; j++)
					if (c2[i].gameObject != c2[j].gameObject && Shape2D.Overlap(s2[i], s2[j]))
						Add(now, c2[i], c2[j], c2[i].isTrigger || c2[j].isTrigger);
			List<Collider> c3 = Physics.Live(Physics.AllLayers);
			List<Bounds> b3 = c3.ConvertAll(c => c.bounds);
			for (int i = 0; i < c3.Count; i++)
				for (int j = i + 1; j < c3.Count; j++)
					if (c3[i].gameObject != c3[j].gameObject && Touch(b3[i], b3[j]))
						Add(now, c3[i], c3[j], c3[i].isTrigger || c3[j].isTrigger);

			List<KeyValuePair<string, Contact>> events = new List<KeyValuePair<string, Contact>>();
			foreach (KeyValuePair<long, Contact> kv in now)
				events.Add(new KeyValuePair<string, Contact>(touching.ContainsKey(kv.Key) ? "Stay" : "Enter", kv.Value));
			foreach (KeyValuePair<long, Contact> kv in touching)
				if (!now.ContainsKey(kv.Key)) events.Add(new KeyValuePair<string, Contact>("Exit", kv.Value));
			touching = now;
			foreach (KeyValuePair<string, Contact> e in events)
				Send(e.Key, e.Value);
		}

		static void Add(Dictionary<long, Contact> pairs, Component a, Component b, bool trigger)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			long key = ((long)Mathf.Min(x, y) << 32) | (uint)Mathf.Max(x, y);
			pairs[key] = new Contact { a = a, b = b, ga = a.gameObject, gb = b.gameObject, trigger = trigger };
		}

		static bool Touch(Bounds a, Bounds b)
		{
			Vector3 al = a.min, ah = a.max, bl = b.min, bh = b.max;
			return al.x <= bh.x && bl.x <= ah.x && al.y <= bh.y && bl.y <= ah.y && al.z <= bh.z && bl.z <= ah.z;
		}

		// OnTrigger<phase>[2D](other collider) or OnCollision<phase>[2D](collision) to both objects still alive and active.
		static void Send(string phase, Contact c)
		{
			bool is2D = c.a is Collider2D;
			string name = (c.trigger ? "OnTrigger" : "OnCollision") + phase + (is2D ? "2D" : "");
			Deliver(c.ga, name, Arg(c.trigger, is2D, c.b, c.a));
			Deliver(c.gb, name, Arg(c.trigger, is2D, c.a, c.b));
		}

		static object Arg(bool trigger, bool is2D, Component other, Component self)
		{
			if (trigger) return other;
			// The collision objects here carry only the colliders; Unity's also give contact
			// points and relative velocity.
			if (is2D) return new Collision2D { collider = (Collider2D)other, otherCollider = (Collider2D)self };
			return new Collision { collider = (Collider)other };
		}

		static void Deliver(GameObject go, string name, object arg)
		{
			if (go != null && go.activeInHierarchy) go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// World point of a local point of t (scale, rotation and position of t and every parent).
		internal static Vector3 ToWorld(Transform t, Vector3 p)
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
			Vector3 c = new Vector3(q.y * v.z - q.z * v.y, q.z * v.x - q.x * v.z, q.x * v.y - q.y * v.x);
			Vector3 cc = new Vector3(q.y * c.z - q.z * c.y, q.z * c.x - q.x * c.z, q.x * c.y - q.y * c.x);
			return v + c * (2f * q.w) + cc * 2f;
		}

		/// World axis-aligned box around a local box of t.
		internal static Bounds WorldBox(Transform t, Vector3 min, Vector3 max)
		{
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = ToWorld(t, new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
				lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
				hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}
}
