// Stands in for Unity's Mesh: holds vertex data and computes its bounds from the vertices.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[0];
		private int[] _triangles = new int[0];
		private Vector2[] _uv = new Vector2[0];
		private Vector2[] _uv2 = new Vector2[0];
		private Color[] _colors = new Color[0];

		public Bounds bounds;

		// As in Unity, arrays are copied in and out.
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = Copy(value); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = Copy(value); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = Copy(value); } }
		public Vector2[] uv2 { get { return (Vector2[])_uv2.Clone(); } set { _uv2 = Copy(value); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = Copy(value); } }

		private static T[] Copy<T>(T[] values)
		{
			return values == null ? new T[0] : (T[])values.Clone();
		}

		public void Clear()
		{
			_vertices = new Vector3[0];
			_triangles = new int[0];
			_uv = new Vector2[0];
			_uv2 = new Vector2[0];
			_colors = new Color[0];
		}

		/// <summary>Bounds = the box around the vertices (empty at the origin when none).</summary>
		public void RecalculateBounds()
		{
			if (_vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = _vertices[0], max = _vertices[0];
			foreach (Vector3 v in _vertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}
	}
}
