// Stand-in for UnityEngine's Gizmos and Cursor (no Unity here): editor drawing and the pointer's visibility; nothing is drawn.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}
}
