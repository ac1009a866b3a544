// Stands in for Unity's SpriteRenderer: holds sprite and colour; bounds from the sprite and transform.
namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		protected override Bounds localBounds
		{
			get { return sprite != null ? sprite.bounds : base.localBounds; }
		}
	}
}
