// Stand-in for UnityEngine's Object (no Unity here): names, ids, Unity's null for destroyed objects, Instantiate (deep copy), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string mName = "";
		public HideFlags hideFlags;

		public virtual string name { get { return mName; } set { mName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		/// <summary>
		/// Equals is plain reference identity here, so a destroyed object's Equals(null) is false;
		/// Unity's Equals uses the same null rule as ==.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, null, position, rotation, true);
		}
		public static Object Instantiate(Object original) { return Instantiate(original, null, Vector3.zero, Quaternion.identity, false); }

		// A copy of a GameObject's whole hierarchy (or of a component's object, returning the copied component); other objects are cloned shallowly.
		static Object Instantiate(Object original, Transform parent, Vector3 position, Quaternion rotation, bool placed)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
			if (source == null)
			{
				// Any other object is a shallow memberwise copy here, so arrays, lists and other
				// objects in its fields are shared with the original, unlike Unity, which copies
				// such an object's serialized fields.
				Object o = (Object)original.MemberwiseClone();
				o.id = ++lastId;
				o.name = original.name + "(Clone)";
				ScriptableObject so = o as ScriptableObject;
				if (so != null) so.Created();
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, map);
			foreach (object v in new List<object>(map.Values))
				if (v is Component && !(v is Transform)) RemapFields(v, v.GetType(), map, v is MonoBehaviour);
			copy.name = source.name + "(Clone)";
			Transform t = copy.transform, st = source.transform;
			t.localPosition = placed ? position : st.position;
			t.localRotation = placed ? rotation : st.rotation;
			if (parent != null)
			{
				t.localPosition = st.localPosition;
				t.localRotation = st.localRotation;
			}
			t.Attach(parent);
			if (copy.activeInHierarchy) copy.Activate();
			return original is GameObject ? (Object)copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject g, Dictionary<object, object> map)
		{
			var c = new GameObject(g.name, false);
			c.tag = g.tag;
			c.layer = g.layer;
			c.hideFlags = g.hideFlags;
			c.active = g.active;
			map[g] = c;
			foreach (Component comp in g.components)
			{
				if (comp is Transform)
				{
					Transform st = (Transform)comp;
					c.transform.localPosition = st.localPosition;
					c.transform.localRotation = st.localRotation;
					c.transform.localScale = st.localScale;
					map[st] = c.transform;
					continue;
				}
				Component cc = comp.CloneComponent();
				cc.id = ++lastId;
				cc.destroyed = false;
				cc.go = c;
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null) mb.ResetLifecycle();
				c.components.Add(cc);
				map[comp] = cc;
			}
			foreach (Transform child in g.transform.children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform.parentT = c.transform;
				c.transform.children.Add(cg.transform);
			}
			return c;
		}

		static readonly MethodInfo cloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Points every field holding a part of the copied hierarchy at its copy; arrays, lists and the game's [Serializable] classes are copied too.
		static void RemapFields(object target, Type type, Dictionary<object, object> map, bool dropEvents)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.FieldType.IsPrimitive || f.FieldType == typeof(string)) continue;
					object v = f.GetValue(target);
					if (v == null) continue;
					if (v is Delegate) { if (dropEvents) f.SetValue(target, null); continue; }
					object r = Remap(v, map);
					if (!ReferenceEquals(r, v)) f.SetValue(target, r);
				}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				if (a.Rank == 1 && !t.GetElementType().IsPrimitive)
					for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				foreach (object item in (IList)v) list.Add(Remap(item, map));
				return list;
			}
			if (t.IsClass && t.IsSerializable && t.Assembly == typeof(Object).Assembly && !(v is Delegate))
			{
				object copy = cloneMethod.Invoke(v, null);
				map[v] = copy;
				RemapFields(copy, t, map, false);
				return copy;
			}
			return v;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) Host.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }

		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (g == null) return;
			if (g.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else g.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		// Components (or GameObjects) of the type on active objects of the scene; the array is of that type.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject g in Host.AllObjects)
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}
}
