// Stands in for Unity's SkinnedMeshRenderer: a renderer holding its material; nothing skinned.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
	}
}
