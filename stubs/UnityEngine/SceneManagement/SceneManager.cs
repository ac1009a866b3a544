// Stands in for UnityEngine.SceneManagement (SceneManager, Scene): scenes are build actions the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene : IEquatable<Scene>
	{
		internal readonly int _handle;

		internal Scene(int handle) { _handle = handle; }

		public string name => SceneManager.Info(_handle)?.name;
		public int buildIndex => SceneManager.Info(_handle)?.buildIndex ?? -1;
		public bool IsValid() => SceneManager.Info(_handle) != null;

		public static bool operator ==(Scene a, Scene b) => a._handle == b._handle;
		public static bool operator !=(Scene a, Scene b) => a._handle != b._handle;
		public bool Equals(Scene other) => _handle == other._handle;
		public override bool Equals(object other) => other is Scene s && Equals(s);
		public override int GetHashCode() => _handle;
	}

	public static class SceneManager
	{
		internal sealed class SceneInfo
		{
			public string name;
			public int buildIndex;
			public bool loaded;
		}

		static readonly Dictionary<string, (int index, Action build)> _registered = new Dictionary<string, (int, Action)>();
		static readonly Dictionary<int, SceneInfo> _scenes = new Dictionary<int, SceneInfo>();
		static readonly List<(AsyncOperation op, string name)> _asyncLoads = new List<(AsyncOperation, string)>();
		static string _deferredLoad;
		static int _nextHandle;

		internal static int DontDestroyOnLoadHandle;
		internal static int ActiveHandle;

		/// <summary>
		/// Loading raises only this event: this stub has no sceneLoaded or sceneUnloaded events,
		/// both of which Unity raises as well.
		/// </summary>
		public static event Action<Scene, Scene> activeSceneChanged;

		static SceneManager() => Reset();

		/// <summary>Registers a scene: loading it destroys what is not DontDestroyOnLoad, then calls build, which creates
		/// the scene's objects. Build indices follow the order of registration.</summary>
		public static void RegisterScene(string name, Action build)
		{
			int index = _registered.TryGetValue(name, out var old) ? old.index : _registered.Count;
			_registered[name] = (index, build);
		}

		public static Scene GetActiveScene() => new Scene(ActiveHandle);

		/// <summary>Loads at the end of the current frame (at once when called outside a frame, by the host or a test).</summary>
		public static void LoadScene(string sceneName)
		{
			if (!_registered.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			// Every load replaces all scenes except DontDestroyOnLoad, because this stub has no
			// additive mode, unlike Unity's LoadSceneMode.Additive.
			if (Engine.InFrame) _deferredLoad = sceneName;
			else Load(sceneName);
		}

		/// <summary>Reaches progress 0.9 in the next frame; the frame after, when allowSceneActivation is set, loads the scene and is done.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!_registered.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var op = new AsyncOperation();
			_asyncLoads.Add((op, sceneName));
			return op;
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			if (go._transform._parent != null)
			{
				Debug.LogError("Gameobject is not a root in a scene");
				return;
			}
			go._sceneHandle = scene._handle;
		}

		internal static SceneInfo Info(int handle) => _scenes.TryGetValue(handle, out SceneInfo info) ? info : null;

		static void Load(string sceneName)
		{
			(int index, Action build) = _registered[sceneName];
			Scene previous = new Scene(ActiveHandle);
			List<GameObject> unloaded = new List<GameObject>(Engine.LiveObjects()).FindAll(go =>
				!go._destroyed && go._transform._parent == null && !go._isAsset && go._sceneHandle != DontDestroyOnLoadHandle);
			// As Unity unloads a scene: every object is disabled before any is destroyed.
			foreach (GameObject go in unloaded)
				if (!go._destroyed && go.activeInHierarchy) Engine.ActivationChanged(go, false);
			foreach (GameObject go in unloaded)
				Engine.DestroyNow(go);
			foreach (KeyValuePair<int, SceneInfo> kv in _scenes)
				if (kv.Key != DontDestroyOnLoadHandle) kv.Value.loaded = false;
			int handle = ++_nextHandle;
			_scenes[handle] = new SceneInfo { name = sceneName, buildIndex = index, loaded = true };
			ActiveHandle = handle;
			build?.Invoke();
			activeSceneChanged?.Invoke(previous, new Scene(handle));
		}

		internal static void EndOfFrame()
		{
			if (_deferredLoad != null)
			{
				string name = _deferredLoad;
				_deferredLoad = null;
				Load(name);
			}
			if (_asyncLoads.Count == 0) return;
			foreach ((AsyncOperation op, string name) in _asyncLoads.ToArray())
			{
				if (op.progress < 0.9f) op.progress = 0.9f;
				else if (op.allowSceneActivation)
				{
					_asyncLoads.Remove((op, name));
					Load(name);
					op.Complete();
				}
			}
		}

		internal static void Reset()
		{
			_scenes.Clear();
			_asyncLoads.Clear();
			_deferredLoad = null;
			DontDestroyOnLoadHandle = ++_nextHandle;
			_scenes[DontDestroyOnLoadHandle] = new SceneInfo { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
			// An active scene with no name and build index -1 exists before any load, unlike
			// Unity, where the first scene of the build settings is loaded at start.
			ActiveHandle = ++_nextHandle;
			_scenes[ActiveHandle] = new SceneInfo { name = string.Empty, buildIndex = -1, loaded = true };
		}
	}
}
