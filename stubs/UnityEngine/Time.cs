// Stand-in for UnityEngine's Time (no Unity here): a fixed 1/60 s frame scaled by timeScale, a 0.02 s fixed step, unscaled and real-time clocks.
namespace UnityEngine
{
	public static class Time
	{
		internal const float frameStep = 1f / 60f;
		internal static bool inFixedStep;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameStep * timeScale; } }
		public static float unscaledDeltaTime { get { return frameStep; } }
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			time = fixedTime = unscaledTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			inFixedStep = false;
		}
	}
}
