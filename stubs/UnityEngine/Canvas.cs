// Stands in for Unity's Canvas: a screen-space overlay the size of the screen; nothing drawn.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		/// <summary>The screen's rectangle in pixels.</summary>
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
	}
}
