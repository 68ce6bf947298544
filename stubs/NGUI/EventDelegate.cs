// Stand-in for NGUI's EventDelegate (no NGUI here): a callback, or a target component plus a method name, run by buttons, tweens and popups.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;
	MonoBehaviour mTarget;
	string mMethodName;

	/// <summary>A method of a component (not a lambda) is kept as target plus name, so a cloned object's delegate points at the clone.</summary>
	public EventDelegate(Callback call)
	{
		MonoBehaviour target = call.Target as MonoBehaviour;
		if (target != null && !call.Method.Name.Contains("<")) { mTarget = target; mMethodName = call.Method.Name; }
		else mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public MonoBehaviour target { get { return mCallback != null ? mCallback.Target as MonoBehaviour : mTarget; } }
	public string methodName { get { return mCallback != null ? mCallback.Method.Name : mMethodName; } }

	/// <summary>Runs the callback; a target+name delegate looks up a parameterless method on the target (private and inherited ones too).</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(mTarget, null);
				return true;
			}
		}
		Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
		return false;
	}

	bool Matches(Callback call)
	{
		return mCallback != null ? mCallback == call : mTarget == call.Target as MonoBehaviour && mMethodName == call.Method.Name;
	}

	/// <summary>Runs every delegate in the list, in order (the list may change while it runs).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
		}
	}

	/// <summary>Adds the callback unless the list already holds it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
			if (del != null && del.Matches(callback)) return del;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public override string ToString()
	{
		MonoBehaviour t = target;
		return (t != null ? t.GetType().Name + "." : "") + methodName;
	}
}
