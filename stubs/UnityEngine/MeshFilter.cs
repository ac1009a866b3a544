// Stands in for Unity's MeshFilter: holds the mesh.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
