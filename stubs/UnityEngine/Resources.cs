// Stand-in for UnityEngine's Resources (no Unity here): Load finds what the host registered under a path, else null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// Makes asset loadable at path (as if it were in a Resources folder).
		public static void Register(string path, Object asset) { assets[path] = asset; }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object asset;
			return path != null && assets.TryGetValue(path, out asset) && asset && type.IsInstanceOfType(asset) ? asset : null;
		}

		// Nothing to free: the registered asset stays loadable, as an unloaded asset reloads from disk in Unity.
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
