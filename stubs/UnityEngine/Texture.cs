// Stands in for Unity's Texture, Texture2D, RenderTexture, FilterMode and TextureWrapMode: sizes and settings held, no pixels.
namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

	public class Texture : Object
	{
		protected int _width;
		protected int _height;

		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;

		public virtual int width { get { return _width; } set { _width = value; } }
		public virtual int height { get { return _height; } set { _height = value; } }

		/// <summary>Size of one texel in uv units.</summary>
		public Vector2 texelSize { get { return new Vector2(1f / width, 1f / height); } }
	}

	/// <summary>A blank texture of a given size (missing art).</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			_width = width;
			_height = height;
		}
	}

	public class RenderTexture : Texture
	{
		public int depth;
		public bool useMipMap;
		public bool autoGenerateMips = true;

		public RenderTexture(int width, int height, int depth)
		{
			_width = width;
			_height = height;
			this.depth = depth;
		}
	}
}
