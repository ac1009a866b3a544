// Stands in for Unity UI's ScrollRect: content, viewport, scroll position and velocity held; nothing scrolls by itself.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		private Vector2 _normalizedPosition;

		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal = true;
		public bool vertical = true;
		public Vector2 velocity;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();

		/// <summary>Scroll position, 0..1 on each axis; onValueChanged is raised when it changes.</summary>
		public Vector2 normalizedPosition
		{
			get { return _normalizedPosition; }
			set
			{
				if (value == _normalizedPosition) return;
				_normalizedPosition = value;
				onValueChanged.Invoke(value);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return _normalizedPosition.x; }
			set { normalizedPosition = new Vector2(value, _normalizedPosition.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return _normalizedPosition.y; }
			set { normalizedPosition = new Vector2(_normalizedPosition.x, value); }
		}

		public void StopMovement()
		{
			velocity = Vector2.zero;
		}

		[System.Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }
	}
}
