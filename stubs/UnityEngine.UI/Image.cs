// Stands in for Unity UI's Image: sprite and display settings held; nothing drawn.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		private float _fillAmount = 1f;

		public Sprite sprite;
		public bool preserveAspect;

		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }

		/// <summary>Sizes the rect to the sprite's pixel size (at 100 pixels per unit).</summary>
		public void SetNativeSize()
		{
			if (sprite == null) return;
			rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height) * (100f / sprite.pixelsPerUnit);
		}
	}
}
