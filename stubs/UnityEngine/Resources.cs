// Stand-in for UnityEngine's Resources (no Unity here): no asset is registered here, so Load gives null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object asset;
			return path != null && assets.TryGetValue(path, out asset) && asset && type.IsInstanceOfType(asset) ? asset : null;
		}

		// Nothing to free.
		public static void UnloadAsset(Object assetToUnload) { }
	}
}
