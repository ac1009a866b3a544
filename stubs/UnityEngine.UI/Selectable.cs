// Stands in for Unity UI's Selectable and ColorBlock: interactable state, target graphic and tint colours held.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public ColorBlock colors = new ColorBlock { normalColor = Color.white };

		/// <summary>Interactable, and no CanvasGroup above (up to one ignoring its parents) forbids it.</summary>
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group == null) continue;
				if (!group.interactable) return false;
				if (group.ignoreParentGroups) break;
			}
			return true;
		}
	}

	public struct ColorBlock
	{
		public Color normalColor;
	}
}
