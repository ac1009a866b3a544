// Stands in for Unity UI's Graphic: colour, material and rect of a UI element; nothing drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private static Material _defaultMaterial;
		private Material _material;

		public Color color = Color.white;

		/// <summary>The material set, else the shared default UI material.</summary>
		public virtual Material material
		{
			get
			{
				if (_material != null) return _material;
				if (_defaultMaterial == null) _defaultMaterial = new Material(Shader.Find("UI/Default"));
				return _defaultMaterial;
			}
			set { _material = value; }
		}

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
}
