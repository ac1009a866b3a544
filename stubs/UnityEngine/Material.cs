// Stands in for Unity's Material: holds its shader and named colours and textures, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

		/// <summary>The renderer this material was instanced for by Renderer.material.</summary>
		internal Renderer _owner;

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>A copy of source's shader and values.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
			_textures = new Dictionary<string, Texture>(source._textures);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		/// <summary>White until set, as the sprite and UI shaders' tint.</summary>
		public Color GetColor(string name)
		{
			Color c;
			return _colors.TryGetValue(name, out c) ? c : Color.white;
		}

		public void SetColor(string name, Color value) { _colors[name] = value; }

		public Texture GetTexture(string name)
		{
			Texture t;
			return _textures.TryGetValue(name, out t) ? t : null;
		}

		public void SetTexture(string name, Texture value) { _textures[name] = value; }

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 o;
			return _offsets.TryGetValue(name, out o) ? o : Vector2.zero;
		}

		public void SetTextureOffset(string name, Vector2 value) { _offsets[name] = value; }
	}
}
