// Stand-in for UnityEngine's Resources (no Unity here): no asset is registered here, so Load gives null.
namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return null; }

		// Nothing to free.
		public static void UnloadAsset(Object assetToUnload) { }
	}
}
