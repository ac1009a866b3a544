// Stands in for Unity UI's LayoutRebuilder: there is no layout to rebuild, so it does nothing.
namespace UnityEngine.UI
{
	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}
	}
}
