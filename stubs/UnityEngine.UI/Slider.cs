// Stands in for Unity UI's Slider: value kept within min/max, onValueChanged raised when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Unlike Unity's Slider, it has no wholeNumbers rounding and moves no fill or handle rect.
	/// </summary>
	public class Slider : Selectable
	{
		private float _value;
		private float _minValue;
		private float _maxValue = 1f;

		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue { get { return _minValue; } set { _minValue = value; Set(_value); } }
		public float maxValue { get { return _maxValue; } set { _maxValue = value; Set(_value); } }
		public float value { get { return _value; } set { Set(value); } }

		private void Set(float input)
		{
			float v = Mathf.Clamp(input, _minValue, _maxValue);
			if (v == _value) return;
			_value = v;
			onValueChanged.Invoke(v);
		}

		[System.Serializable]
		public class SliderEvent : UnityEvent<float> { }
	}
}
