// Stand-in for UnityEngine's GameObject (no Unity here): components, active flags and their lifecycle calls, tags, messages, Find.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keepOnLoad, isPrefab;
		Transform mTransform;
		/// <summary>
		/// Any int is stored as the layer here, unlike Unity, which rejects a layer outside 0 to 31
		/// with an error.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is taken as a tag here, while Unity refuses a tag that is not defined in its
		/// tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.go = this;
			components.Add(mTransform);
			if (inScene) Host.roots.Add(mTransform);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!active || destroyed) return false;
				Transform p = mTransform.parentT;
				return p == null ? !isPrefab : p.go.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Activate();
			else if (was && !activeInHierarchy) Deactivate();
		}

		// Awake and OnEnable down the hierarchy, as it has just become active (put off while a scene is being built).
		internal void Activate()
		{
			if (Host.building) return;
			foreach (Component c in components.ToArray())
			{
				if (!activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) mb.Wake();
			}
			foreach (Transform child in mTransform.children.ToArray())
				if (child.go.active && activeInHierarchy) child.go.Activate();
		}

		// OnDisable down the hierarchy and the end of its coroutines, as it has just become inactive.
		internal void Deactivate()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				mb.Disable();
				mb.StopAllCoroutines();
			}
			foreach (Transform child in mTransform.children.ToArray())
				if (child.go.active) child.go.Deactivate();
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Deactivate();
			DestroyTree();
			mTransform.Attach(null);
			Host.roots.Remove(mTransform);
		}

		void DestroyTree()
		{
			foreach (Transform child in mTransform.children.ToArray()) child.go.DestroyTree();
			foreach (Component c in components.ToArray()) c.Dispose();
			destroyed = true;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return mTransform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy && !Host.building) mb.Wake();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Typed<T>(GetComponents(typeof(T))); }
		public Component[] GetComponents(Type type) { return Collect(type, false, false).ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			List<Component> all = Collect(type, true, includeInactive);
			return all.Count > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Typed<T>(Collect(typeof(T), true, includeInactive).ToArray()); }
		public T GetComponentInParent<T>(bool includeInactive = false) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
		public Component GetComponentInParent(Type type, bool includeInactive = false)
		{
			for (Transform t = mTransform; t != null; t = t.parentT)
			{
				if (!includeInactive && !t.go.activeInHierarchy) continue;
				Component c = t.go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		// Depth first: this object's components, then (with children) its children's, skipping inactive objects unless asked.
		List<Component> Collect(Type type, bool children, bool includeInactive, List<Component> into = null)
		{
			into = into ?? new List<Component>();
			if (children && !includeInactive && !activeInHierarchy) return into;
			foreach (Component c in components) if (type.IsInstanceOfType(c)) into.Add(c);
			if (children) foreach (Transform child in mTransform.children) child.go.Collect(type, true, includeInactive, into);
			return into;
		}

		static T[] Typed<T>(Component[] found)
		{
			T[] a = new T[found.Length];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)found[i];
			return a;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>
		/// Here the message reaches the components even while the object is inactive, whereas Unity
		/// sends no messages to inactive objects.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Calls the named method (any visibility, inherited too) on every MonoBehaviour here; true when one had it.
		internal bool Deliver(string methodName, object value)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = MonoBehaviour.FindMethod(c.GetType(), methodName, value);
				if (m == null) continue;
				any = true;
				mb.Call(m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			return any;
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject g in Host.AllObjects)
			{
				if (!g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
				Transform t = g.transform;
				int i = path.Length - 1;
				while (i > 0 && t.parentT != null && t.parentT.name == path[i - 1]) { t = t.parentT; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parentT == null)) return g;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that is not defined just gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject g in Host.AllObjects) if (g.activeInHierarchy && g.tag == tag) found.Add(g);
			return found.ToArray();
		}
	}
}
