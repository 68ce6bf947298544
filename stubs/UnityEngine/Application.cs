// Stand-in for UnityEngine's Application (no Unity here): the platform, level loading through Host at the end of the frame, OpenURL and Quit as log lines.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public static class Application
	{
		/// The platform the game believes it runs on (settable for tests).
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static string loadedLevelName { get { return Host.loadedLevelName; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { Host.RequestLoad(name, false); }

		public static void OpenURL(string url) { Host.Print("OpenURL: " + url); }

		// Sends OnApplicationQuit to the active objects and tells the host to stop.
		public static void Quit()
		{
			Host.Print("Application.Quit");
			foreach (GameObject g in Host.AllObjects)
				if (g.activeInHierarchy) g.Deliver("OnApplicationQuit", null);
			Host.quitRequested = true;
		}
	}
}
