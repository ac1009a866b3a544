// Stands in for the Unity player loop: the object registry, lifecycle messages, frames, Invoke, coroutines and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the host and the tests call to run the engine: Frame, Reset, CreatePrefab, ApplicationPause.</summary>
	public static class Engine
	{
		internal sealed class Callbacks
		{
			public MethodInfo awake, onEnable, start, onDisable, onDestroy, onApplicationPause, update, fixedUpdate, lateUpdate;
		}

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public MethodInfo method;
			public float time;
			public float repeat;
			public bool dead;
		}

		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, Callbacks> _callbackCache = new Dictionary<Type, Callbacks>();
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> _startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> _routines = new List<Coroutine>();
		static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
		static readonly List<(Object obj, float time)> _destroyQueue = new List<(Object, float)>();
		static bool _dirty;

		/// <summary>True while Frame runs.</summary>
		public static bool InFrame { get; private set; }

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Runs one frame: Start of new behaviours, FixedUpdate steps, Invokes, Update, coroutines,
		/// animators, LateUpdate, end-of-frame coroutines, due destroys, then pending scene loads. Time advances by deltaTime.</summary>
		public static void Frame(float deltaTime = 1f / 60f)
		{
			if (InFrame) throw new InvalidOperationException("Engine.Frame called inside a frame.");
			InFrame = true;
			try
			{
				Time.BeginFrame(deltaTime);
				Input.BeginFrame();
				Compact();
				RunStarts();
				float fixedStep = Time.fixedDeltaTime;
				// This loop runs every fixed step owed and sets no cap of its own; in Unity,
				// Time.maximumDeltaTime bounds how much catch-up one frame does.
				while (fixedStep > 0f && Time._fixedTime + fixedStep <= Time._time + 1E-05f)
				{
					Time._fixedTime += fixedStep;
					Time._inFixedStep = true;
					try { RunLoop(0); } finally { Time._inFixedStep = false; }
				}
				RunInvokes();
				RunLoop(1);
				RunCoroutines(false);
				Animator.StepAll(Time.deltaTime);
				RunLoop(2);
				RunCoroutines(true);
				RunDestroys();
				SceneManagement.SceneManager.EndOfFrame();
			}
			finally
			{
				InFrame = false;
			}
		}

		/// <summary>Destroys every object (DontDestroyOnLoad ones and prefabs too, OnDisable/OnDestroy called), clears
		/// pending work, registered resources, input and Time, and reloads PlayerPrefs. Registered scenes stay.</summary>
		public static void Reset()
		{
			// By index: objects an OnDisable/OnDestroy makes meanwhile are appended and torn down too.
			for (int i = 0; i < _objects.Count; i++)
				if (!_objects[i]._destroyed && _objects[i]._transform._parent == null) DestroyNow(_objects[i]);
			_objects.Clear();
			_behaviours.Clear();
			_startQueue.Clear();
			_routines.Clear();
			_invokes.Clear();
			_destroyQueue.Clear();
			InFrame = false;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Resources.Clear();
			SceneManagement.SceneManager.Reset();
			PlayerPrefs.Reload();
		}

		/// <summary>Makes a prefab asset: a GameObject outside every scene whose components get no Awake/Start/Update
		/// (children parented under it, before their components are added, are part of it). Instantiate makes live copies.</summary>
		public static GameObject CreatePrefab(string name)
		{
			var go = new GameObject(name);
			MakeAsset(go);
			return go;
		}

		/// <summary>Raises OnApplicationPause(paused) on every enabled behaviour of an active object.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray())
				if (mb._live && mb._callbacks.onApplicationPause != null) Call(mb, mb._callbacks.onApplicationPause, new object[] { paused });
		}

		internal static void MakeAsset(GameObject go)
		{
			if (go._transform._parent != null) go._transform.SetParent(null, true);
			bool was = go.activeInHierarchy;
			go._isAsset = true;
			go._sceneHandle = 0;
			if (was) ActivationChanged(go, false);
		}

		// ---- Registry ----

		internal static void Register(GameObject go) => _objects.Add(go);

		internal static IEnumerable<GameObject> LiveObjects()
		{
			for (int i = 0; i < _objects.Count; i++)
				if (!_objects[i]._destroyed) yield return _objects[i];
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			bool goType = type == typeof(GameObject);
			foreach (GameObject go in LiveObjects())
			{
				if (go._transform.root._gameObject._isAsset) continue;
				if (!go.activeInHierarchy) continue;
				if (goType) { yield return go; continue; }
				foreach (Component c in go._components.ToArray())
					if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		static void Compact()
		{
			if (!_dirty) return;
			_dirty = false;
			_objects.RemoveAll(o => o._destroyed);
			_behaviours.RemoveAll(b => b._destroyed);
		}

		// ---- Lifecycle ----

		internal static Callbacks GetCallbacks(Type type)
		{
			if (_callbackCache.TryGetValue(type, out Callbacks cb)) return cb;
			cb = new Callbacks
			{
				awake = FindMethod(type, "Awake", 0),
				onEnable = FindMethod(type, "OnEnable", 0),
				start = FindMethod(type, "Start", 0),
				onDisable = FindMethod(type, "OnDisable", 0),
				onDestroy = FindMethod(type, "OnDestroy", 0),
				onApplicationPause = FindMethod(type, "OnApplicationPause", 1),
				update = FindMethod(type, "Update", 0),
				fixedUpdate = FindMethod(type, "FixedUpdate", 0),
				lateUpdate = FindMethod(type, "LateUpdate", 0)
			};
			_callbackCache[type] = cb;
			return cb;
		}

		/// <summary>Finds an instance method, public or private, declared on the type or a base below MonoBehaviour;
		/// paramCount -1 takes any.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(AnyInstance))
					if (m.Name == name && (paramCount < 0 || m.GetParameters().Length == paramCount)) return m;
			return null;
		}

		static Action MakeAction(MonoBehaviour mb, MethodInfo m)
		{
			if (m == null) return null;
			if (m.ReturnType == typeof(void)) return (Action)m.CreateDelegate(typeof(Action), mb);
			return () => Call(mb, m, null);
		}

		static void Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
		{
			if (m == null) return;
			try
			{
				object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				// Any message whose method returns an IEnumerator starts a coroutine here, Awake
				// and OnEnable included. In Unity only some messages, such as Start, may be
				// coroutines, and Awake may not.
				if (r is IEnumerator routine) StartCoroutine(mb, routine, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e, mb);
			}
		}

		internal static void Added(MonoBehaviour mb)
		{
			Callbacks cb = GetCallbacks(mb.GetType());
			mb._callbacks = cb;
			mb._update = MakeAction(mb, cb.update);
			mb._fixedUpdate = MakeAction(mb, cb.fixedUpdate);
			mb._lateUpdate = MakeAction(mb, cb.lateUpdate);
			_behaviours.Add(mb);
			if (mb._gameObject.activeInHierarchy) Activate(mb);
		}

		/// <summary>Awake (once) and OnEnable for a behaviour whose object is active.</summary>
		static void Activate(MonoBehaviour mb)
		{
			if (!mb._awoken)
			{
				mb._awoken = true;
				Call(mb, mb._callbacks.awake);
			}
			if (mb.enabled && !mb._live && !mb._destroyed && mb._gameObject.activeInHierarchy)
			{
				mb._live = true;
				if (!mb._started && !mb._startQueued)
				{
					mb._startQueued = true;
					_startQueue.Add(mb);
				}
				Call(mb, mb._callbacks.onEnable);
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (!mb._live) return;
			mb._live = false;
			Call(mb, mb._callbacks.onDisable);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb._destroyed || mb._gameObject == null || !mb._gameObject.activeInHierarchy) return;
			if (mb.enabled) Activate(mb);
			else Deactivate(mb);
		}

		/// <summary>An object became active or inactive in the hierarchy: Awake/OnEnable or OnDisable down its active
		/// children; deactivation stops the coroutines of its behaviours.</summary>
		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
				if (nowActive)
				{
					if (go.activeInHierarchy) Activate(mb);
				}
				else
				{
					Deactivate(mb);
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go._transform._children.ToArray())
				if (child._gameObject._activeSelf && !child._destroyed && child._parent == go._transform) ActivationChanged(child._gameObject, nowActive);
		}

		static void RunStarts()
		{
			for (int i = 0; i < _startQueue.Count; i++)
			{
				MonoBehaviour mb = _startQueue[i];
				mb._startQueued = false;
				if (mb._destroyed || mb._started || !mb._live) continue;
				mb._started = true;
				Call(mb, mb._callbacks.start);
			}
			_startQueue.Clear();
		}

		/// <summary>kind 0: FixedUpdate, 1: Update, 2: LateUpdate; behaviours added during the loop wait for the next frame.</summary>
		static void RunLoop(int kind)
		{
			int n = _behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour mb = _behaviours[i];
				if (!mb._live || !mb._started) continue;
				Action a = kind == 0 ? mb._fixedUpdate : kind == 1 ? mb._update : mb._lateUpdate;
				if (a == null) continue;
				try { a(); }
				catch (Exception e) { Debug.LogException(e, mb); }
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			_invokes.Add(new InvokeEntry { owner = mb, name = name, method = m, time = Time._time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in _invokes)
				if (e.owner == (object)mb && (name == null || e.name == name)) e.dead = true;
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in _invokes)
				if (!e.dead && e.owner == (object)mb && (name == null || e.name == name)) return true;
			return false;
		}

		static void RunInvokes()
		{
			int n = _invokes.Count;
			for (int i = 0; i < n; i++)
			{
				InvokeEntry e = _invokes[i];
				if (e.dead) continue;
				if (e.owner._destroyed) { e.dead = true; continue; }
				if (Time._time < e.time) continue;
				if (e.repeat > 0f) e.time += e.repeat;
				else e.dead = true;
				Call(e.owner, e.method);
			}
			_invokes.RemoveAll(e => e.dead);
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (mb._destroyed || !mb._gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(mb, routine, methodName);
			if (mb._coroutines == null) mb._coroutines = new List<Coroutine>();
			else if (mb._coroutines.Count > 8) mb._coroutines.RemoveAll(c => c._done);
			mb._coroutines.Add(co);
			_routines.Add(co);
			co.Step();
			return co;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			int n = _routines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = _routines[i];
				if (!co._done && co.Ready(endOfFrame)) co.Step();
			}
			_routines.RemoveAll(c => c._done);
		}

		// ---- Destruction ----

		internal static void ScheduleDestroy(Object obj, float delay) => _destroyQueue.Add((obj, Time._time + delay));

		static void RunDestroys()
		{
			var keep = new List<(Object, float)>();
			for (int i = 0; i < _destroyQueue.Count; i++)
			{
				(Object obj, float at) = _destroyQueue[i];
				if (at <= Time._time) DestroyNow(obj);
				else keep.Add((obj, at));
			}
			_destroyQueue.Clear();
			_destroyQueue.AddRange(keep);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj._destroyed) return;
			switch (obj)
			{
				case GameObject go:
					DestroyGameObject(go);
					break;
				case Transform t:
					Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					break;
				case Component c:
					if (c is MonoBehaviour mb) DestroyBehaviour(mb);
					c._gameObject._components.Remove(c);
					c._destroyed = true;
					break;
				case ScriptableObject so:
					so.Destroyed();
					break;
				default:
					obj._destroyed = true;
					break;
			}
		}

		static void DestroyBehaviour(MonoBehaviour mb)
		{
			Deactivate(mb);
			mb.StopAllCoroutines();
			CancelInvoke(mb, null);
			if (mb._awoken)
			{
				mb._awoken = false;
				Call(mb, mb._callbacks.onDestroy);
			}
			mb._destroyed = true;
			_dirty = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go._dying) return;
			var all = new List<GameObject>();
			Collect(go._transform, all);
			foreach (GameObject g in all) g._dying = true;
			if (go.activeInHierarchy) ActivationChanged(go, false);
			foreach (GameObject g in all)
				foreach (Component c in g._components.ToArray())
					if (c is MonoBehaviour mb && !mb._destroyed) DestroyBehaviour(mb);
			if (go._transform._parent != null) go._transform._parent._children.Remove(go._transform);
			foreach (GameObject g in all)
			{
				foreach (Component c in g._components) c._destroyed = true;
				g._destroyed = true;
			}
			_dirty = true;
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t._gameObject);
			foreach (Transform c in t._children) Collect(c, list);
		}
	}
}
