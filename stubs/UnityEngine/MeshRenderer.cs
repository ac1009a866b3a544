// Stands in for Unity's MeshRenderer: bounds from the MeshFilter's mesh and the transform; nothing drawn.
namespace UnityEngine
{
	public sealed class MeshRenderer : Renderer
	{
		protected override Bounds localBounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				return filter != null && filter.mesh != null ? filter.mesh.bounds : base.localBounds;
			}
		}
	}
}
