// Stands in for Unity's LineRenderer: holds its points and colours; nothing drawn.
namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		private Vector3[] _positions = new Vector3[0];

		public Color startColor = Color.white;
		public Color endColor = Color.white;

		public int positionCount
		{
			get { return _positions.Length; }
			set { System.Array.Resize(ref _positions, value); }
		}

		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
		public Vector3 GetPosition(int index) { return _positions[index]; }
	}
}
