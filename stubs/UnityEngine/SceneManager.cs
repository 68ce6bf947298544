// Stand-in for UnityEngine.SceneManagement (no Unity here): scenes are the host's registered builders, loaded at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; private set; }
		public int buildIndex { get; private set; }
		internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(Host.loadedLevelName, Host.loadedLevel); }
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Host.RequestLoad(sceneName, mode == LoadSceneMode.Additive); }
	}
}
