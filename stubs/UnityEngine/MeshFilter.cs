// Stands in for Unity's MeshFilter: holds the mesh.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		private Mesh _mesh;

		/// <summary>As in Unity, reading it with no mesh assigned makes and assigns a new one.</summary>
		public Mesh mesh
		{
			get { return _mesh != null ? _mesh : _mesh = new Mesh(); }
			set { _mesh = value; }
		}
	}
}
