// Stand-in for UnityEngine's MonoBehaviour (no Unity here): lifecycle methods found by reflection, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		internal void ResetLifecycle() { awoken = started = onEnabled = false; }

		// Awake once, then OnEnable when enabled (the object is active in hierarchy).
		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				CallNamed("Awake");
			}
			if (enabled && !onEnabled && !destroyed && go.activeInHierarchy)
			{
				onEnabled = true;
				CallNamed("OnEnable");
			}
		}

		internal void Disable()
		{
			if (!onEnabled) return;
			onEnabled = false;
			CallNamed("OnDisable");
		}

		internal override void EnabledChanged()
		{
			if (destroyed || !go.activeInHierarchy || Host.building) return;
			if (enabled) Wake();
			else Disable();
		}

		internal override void Dispose()
		{
			if (onEnabled) Disable();
			if (awoken) CallNamed("OnDestroy");
			StopAllCoroutines();
			CancelInvoke();
			base.Dispose();
		}

		// Start before the first Update, FixedUpdate or LateUpdate.
		internal void RunLifecycle(string method)
		{
			if (!started)
			{
				started = true;
				CallNamed("Start");
				if (method == "Start" || destroyed || !isActiveAndEnabled) return;
			}
			if (method != "Start") CallNamed(method);
		}

		internal void CallNamed(string method)
		{
			MethodInfo m = FindMethod(GetType(), method, null);
			if (m != null && m.GetParameters().Length == 0) Call(m, null);
		}

		// Runs a script method as Unity does: an exception is logged and the game goes on; an IEnumerator result runs as a coroutine.
		internal object Call(MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(this, args);
				if (result is IEnumerator) return StartCoroutine((IEnumerator)result, m.Name);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static readonly Dictionary<Tuple<Type, string>, List<MethodInfo>> methods = new Dictionary<Tuple<Type, string>, List<MethodInfo>>();

		// The most derived method of that name taking no argument or one fitting value (any visibility, inherited too).
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			List<MethodInfo> found;
			var key = Tuple.Create(type, name);
			if (!methods.TryGetValue(key, out found))
			{
				found = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters
							&& !found.Exists(f => f.GetBaseDefinition() == m.GetBaseDefinition()))
							found.Add(m);
				methods[key] = found;
			}
			MethodInfo noArg = null, oneArg = null;
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) { if (noArg == null) noArg = m; }
				else if (oneArg == null && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) oneArg = m;
			}
			return value != null ? oneArg ?? noArg : noArg ?? oneArg;
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = FindMethod(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			try
			{
				return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine) { Coroutine.StopWhere(c => c == routine && c.owner == this); }
		public void StopCoroutine(string methodName) { Coroutine.StopWhere(c => c.owner == this && c.methodName == methodName); }
		public void StopAllCoroutines() { Coroutine.StopWhere(c => c.owner == this); }

		// Invoke: runs on game time after Update, whether or not the behaviour is enabled.
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due;
		}
		internal static readonly List<Invocation> invocations = new List<Invocation>();

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new Invocation { owner = this, method = methodName, due = Time.time + time });
		}
		public void CancelInvoke() { invocations.RemoveAll(i => i.owner == this); }

		internal static void RunInvocations()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (!invocations.Contains(i) || Time.time < i.due) continue;
				invocations.Remove(i);
				if (i.owner.destroyed) continue;
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, null);
				if (m != null && m.GetParameters().Length == 0) i.owner.Call(m, null);
				else Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}
	}
}
