// Stands in for UnityEngine.Component and UnityEngine.Behaviour (parts attached to a GameObject).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject?._transform;
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		internal override string NameGet() => _gameObject != null ? _gameObject.name : base.NameGet();
		internal override void NameSet(string value) { if (_gameObject != null) _gameObject.name = value; else base.NameSet(value); }

		public bool CompareTag(string tag) => _gameObject.CompareTag(tag);

		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => _gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>(false);
		public T[] GetComponentsInParent<T>() => _gameObject.GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => _gameObject.GetComponentsInParent<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		/// <summary>Enabling or disabling calls OnEnable/OnDisable on a MonoBehaviour of an active object.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}

		public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;
	}
}
