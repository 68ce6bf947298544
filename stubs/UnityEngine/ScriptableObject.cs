// Stand-in for UnityEngine's ScriptableObject (no Unity here): a data object outside the scene; CreateInstance sends Awake/OnEnable, Destroy OnDisable/OnDestroy.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.Created();
			return so;
		}

		internal void Created()
		{
			Send("Awake");
			Send("OnEnable");
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			Send("OnDisable");
			Send("OnDestroy");
			destroyed = true;
		}

		void Send(string method)
		{
			MethodInfo m = MonoBehaviour.FindMethod(GetType(), method, null);
			if (m == null || m.GetParameters().Length > 0) return;
			try { m.Invoke(this, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}
}
