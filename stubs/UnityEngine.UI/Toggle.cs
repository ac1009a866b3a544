// Stands in for Unity UI's Toggle: isOn, raising onValueChanged when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		private bool _isOn;

		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn == value) return;
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}

		[System.Serializable]
		public class ToggleEvent : UnityEvent<bool> { }
	}
}
