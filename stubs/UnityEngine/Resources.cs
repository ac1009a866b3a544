// Stands in for UnityEngine.Resources: Load returns what the host or a test registered under a path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

		/// <summary>Registers an asset under a path (as a file under a Resources folder would be). A GameObject
		/// becomes a prefab asset: out of every scene, its components get no lifecycle (see Engine.CreatePrefab).</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go && !go._isAsset) Engine.MakeAsset(go);
			_assets[path] = asset;
		}

		public static Object Load(string path) => Load(path, typeof(Object));

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!_assets.TryGetValue(path, out Object asset) || asset == null) return null;
			if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
			return asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
		}

		/// <summary>Every registered asset of type T whose path is the folder path or lies under it.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string prefix = path.TrimEnd('/') + "/";
			var list = new List<T>();
			foreach (KeyValuePair<string, Object> kv in _assets)
				if ((path.Length == 0 || kv.Key == path || kv.Key.StartsWith(prefix)) && kv.Value is T t && t != null) list.Add(t);
			return list.ToArray();
		}

		/// <summary>Nothing to unload here: an operation that is already done.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}

		internal static void Clear() => _assets.Clear();
	}
}
