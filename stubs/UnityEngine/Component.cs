// Stand-in for UnityEngine's Component and Behaviour (no Unity here): the parts of a GameObject, looking up their siblings and sending messages.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		// A copy for Instantiate; classes holding mutable collections copy them here.
		protected internal virtual Component CloneComponent() { return (Component)MemberwiseClone(); }
		// Called once per frame after LateUpdate on active objects (Behaviours only when enabled).
		internal virtual void EngineUpdate(float dt) { }
		// Called when the component or its object is destroyed.
		internal virtual void OnEngineDestroy() { }

		internal virtual void Dispose()
		{
			OnEngineDestroy();
			destroyed = true;
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			Dispose();
			go.components.Remove(this);
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>(bool includeInactive = false) { return go.GetComponentInParent<T>(includeInactive); }
		public bool CompareTag(string tag) { return go.tag == tag; }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				EnabledChanged();
			}
		}
		public bool isActiveAndEnabled { get { return mEnabled && go != null && go.activeInHierarchy; } }

		internal virtual void EnabledChanged() { }
	}
}
