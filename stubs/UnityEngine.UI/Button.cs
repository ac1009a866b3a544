// Stands in for Unity UI's Button: its onClick event.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }
	}
}
