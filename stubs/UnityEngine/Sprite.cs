// Stands in for Unity's Sprite: a rectangle of a texture with its pivot, as a quad mesh; nothing drawn.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		private Texture2D _texture;
		private Rect _rect;
		private Vector2 _pivot;
		private float _pixelsPerUnit;

		private Sprite() { }

		/// <summary>pivot is normalised (0..1 of rect); the sprite's pivot property is in pixels.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite sprite = new Sprite();
			sprite._texture = texture;
			sprite._rect = rect;
			sprite._pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite._pixelsPerUnit = pixelsPerUnit;
			return sprite;
		}

		public Texture2D texture { get { return _texture; } }
		public Rect rect { get { return _rect; } }
		public Rect textureRect { get { return _rect; } }
		public Vector2 pivot { get { return _pivot; } }
		public float pixelsPerUnit { get { return _pixelsPerUnit; } }

		/// <summary>Local bounds in world units, the pivot at the origin.</summary>
		public Bounds bounds
		{
			get
			{
				Vector2 size = new Vector2(_rect.width, _rect.height) / _pixelsPerUnit;
				Vector2 center = size * 0.5f - _pivot / _pixelsPerUnit;
				return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0f));
			}
		}

		/// <summary>The quad's corners: bottom-left, top-left, top-right, bottom-right.</summary>
		public Vector2[] vertices
		{
			get
			{
				Bounds b = bounds;
				return new Vector2[]
				{
					new Vector2(b.min.x, b.min.y), new Vector2(b.min.x, b.max.y),
					new Vector2(b.max.x, b.max.y), new Vector2(b.max.x, b.min.y)
				};
			}
		}

		public ushort[] triangles { get { return new ushort[] { 0, 1, 2, 2, 3, 0 }; } }

		/// <summary>Texture coordinates of the vertices.</summary>
		public Vector2[] uv
		{
			get
			{
				float w = _texture != null ? _texture.width : _rect.width;
				float h = _texture != null ? _texture.height : _rect.height;
				float u0 = _rect.xMin / w, u1 = _rect.xMax / w, v0 = _rect.yMin / h, v1 = _rect.yMax / h;
				return new Vector2[] { new Vector2(u0, v0), new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0) };
			}
		}
	}
}
