// The engine's frame loop for this stand-in (no Unity here): scene registry and loading, one frame per Step in Unity's order, input from the host, the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static bool building;
		internal static string loadedLevelName = "";
		internal static int loadedLevel = -1;
		static string pendingLoad;
		static bool pendingAdditive;
		static AsyncOperation pendingOperation;
		static float fixedAccumulator;

		/// Every line printed (log, scene loads, audio, labels), for tests.
		public static readonly List<string> log = new List<string>();
		/// Set by Application.Quit.
		public static bool quitRequested;

		public static void Print(string line)
		{
			Console.Out.WriteLine(line);
			log.Add(line);
		}

		// Scenes get build indices in the order they are registered.
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : "#" + index; }
		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }

		public static void LoadSceneNow(string name) { Load(name, false); }

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			pendingLoad = name;
			pendingAdditive = additive;
			return pendingOperation = new AsyncOperation();
		}

		// Destroys the scene's objects (not those kept by DontDestroyOnLoad), runs the scene's builder, then wakes what it built.
		static void Load(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (Transform root in roots.ToArray())
					if (!root.go.keepOnLoad) root.go.DestroyNow();
				pendingDestroy.RemoveAll(p => !p.Key);
				loadedLevelName = name;
				loadedLevel = SceneIndex(name);
			}
			Print("scene: " + name);
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (Transform root in roots.ToArray())
				if (root && root.go.activeInHierarchy) root.go.Activate();
			foreach (GameObject g in AllObjects)
				if (g.activeInHierarchy) g.Deliver("OnLevelWasLoaded", SceneIndex(name));
		}

		/// Root objects of the scene (DontDestroyOnLoad ones too) in creation order.
		public static GameObject[] Roots() { return roots.ConvertAll(t => t.go).ToArray(); }

		/// Every object of the scene, active or not, parents before children.
		internal static IEnumerable<GameObject> AllObjects
		{
			get
			{
				var stack = new Stack<Transform>();
				for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
				while (stack.Count > 0)
				{
					Transform t = stack.Pop();
					if (t.go.destroyed) continue;
					yield return t.go;
					for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
				}
			}
		}

		/// An object kept out of the scene, as a prefab asset: never updated or found, copied into the scene by Instantiate.
		public static GameObject CreatePrefab(string name)
		{
			return new GameObject(name, false) { isPrefab = true };
		}

		/// One frame: input, Start, fixed steps (FixedUpdate, physics), Update, Invoke, coroutines, LateUpdate, engine updates, end of frame.
		public static void Step()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Time.unscaledTime += Time.unscaledDeltaTime;
			Time.realtimeSinceStartup += Time.unscaledDeltaTime;
			Input.BeginFrame();
			var behaviours = new List<MonoBehaviour>();
			foreach (GameObject g in AllObjects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			Run(behaviours, "Start");
			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					Run(behaviours, "FixedUpdate");
					PhysicsWorld.Step();
					Coroutine.Run(1);
				}
				finally { Time.inFixedStep = false; }
			}
			Run(behaviours, "Update");
			MonoBehaviour.RunInvocations();
			Coroutine.Run(0);
			Run(behaviours, "LateUpdate");
			foreach (GameObject g in AllObjects)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) c.EngineUpdate(Time.deltaTime);
			}
			Coroutine.Run(2);
			EndOfFrame();
		}

		static void Run(List<MonoBehaviour> behaviours, string method)
		{
			foreach (MonoBehaviour mb in behaviours)
				if (mb.awoken && !mb.destroyed && mb.isActiveAndEnabled && (method != "Start" || !mb.started)) mb.RunLifecycle(method);
		}

		static void EndOfFrame()
		{
			while (true)
			{
				int due = pendingDestroy.FindIndex(p => p.Value <= Time.time);
				if (due < 0) break;
				Object o = pendingDestroy[due].Key;
				pendingDestroy.RemoveAt(due);
				if (o) o.DestroyNow();
			}
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				AsyncOperation op = pendingOperation;
				pendingLoad = null;
				Load(name, pendingAdditive);
				op.isDone = true;
			}
		}

		public static void RunFrames(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		/// Runs frames for that much game time (frames of 1/60 s while the game is paused).
		public static void RunSeconds(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += Time.timeScale > 0f ? Time.deltaTime : Time.unscaledDeltaTime) Step();
		}

		public static void PressKey(KeyCode key) { Input.Press(key, true); }
		public static void HoldKey(KeyCode key) { Input.Press(key, false); }
		public static void ReleaseKey(KeyCode key) { Input.Release(key); }
		/// Mouse position and a button (0 also gives one touch while down), taking effect at the next frame.
		public static void SetMouse(Vector3 screen, bool down, int button = 0) { Input.SetMouse(screen, down, button); }
		/// Touches reported from the next frame on, as given (none: back to the mouse's touch).
		public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }

		/// Destroys everything and clears time, input, pending loads, the log and the prefs cache (for tests).
		public static void Reset()
		{
			foreach (Transform root in roots.ToArray()) root.go.DestroyNow();
			roots.Clear();
			pendingDestroy.Clear();
			Coroutine.running.Clear();
			MonoBehaviour.invocations.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			log.Clear();
			loadedLevelName = "";
			loadedLevel = -1;
			pendingLoad = null;
			fixedAccumulator = 0f;
			quitRequested = building = false;
		}
	}
}
