using UnityEngine;
using UnityEngine.UI;

public static class ScrollRectExtension
{
	/// <summary>
	/// Moves the content so that the target's centre sits at viewportPosition, measured from the
	/// viewport's bottom-left corner, along the axes the scroll rect scrolls.
	/// </summary>
	public static void FocusTargetInViewportPosition(this ScrollRect scroll, RectTransform target, Vector2 viewportPosition)
	{
		RectTransform viewport = scroll.viewport != null ? scroll.viewport : (RectTransform)scroll.transform;
		Vector3 targetInViewport = viewport.InverseTransformPoint(target.TransformPoint(target.rect.center));
		Vector3 focusInViewport = viewport.rect.min + viewportPosition;

		Vector3 offset = focusInViewport - targetInViewport;
		offset.x = scroll.horizontal ? offset.x : 0f;
		offset.y = scroll.vertical ? offset.y : 0f;
		offset.z = 0f;

		scroll.content.position += viewport.TransformPoint(offset) - viewport.TransformPoint(Vector3.zero);
	}
}
