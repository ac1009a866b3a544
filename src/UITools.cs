/*
 * Static helpers for RectTransform geometry. They turn pixel offsets into anchor fractions, move a
 * pivot without moving the element, map a world point onto a canvas, and build a screen Rect whose
 * origin is the top-left corner. Each method stands alone, except that WorldToScreenSpace hands
 * its work to WorldToScreenSpacePoint.
 */
using UnityEngine;

public class UITools : MonoBehaviour
{
	// Converts a UI element's anchors to the four corners
	public static void AnchorsToCorners(RectTransform t, RectTransform pt) {
		// Each offset is divided by the parent's size to get a fraction of it. For example, a
		// parent width of 200 with anchorMin.x 0.25 and offsetMin.x 20 gives 0.25 + 20/200 = 0.35.
		if(t == null || pt == null) return;

		Vector2 newAnchorsMin = new Vector2(t.anchorMin.x + t.offsetMin.x / pt.rect.width,
		                                    t.anchorMin.y + t.offsetMin.y / pt.rect.height);
		Vector2 newAnchorsMax = new Vector2(t.anchorMax.x + t.offsetMax.x / pt.rect.width,
		                                    t.anchorMax.y + t.offsetMax.y / pt.rect.height);
		
		t.anchorMin = newAnchorsMin;
		t.anchorMax = newAnchorsMax;
		// The offsets are zeroed only after the anchors have absorbed them, so the edges stay
		// where they were.
		t.offsetMin = t.offsetMax = new Vector2(0, 0);
	}

	/// <summary>
	/// The change in pivot times the rect size is how far the pivot point moves in local units. For
	/// width 100 and pivot.x going from 0.5 to 0, the rect would shift right by 50, so
	/// localPosition.x is reduced by 50.
	/// </summary>
	public static void SetPivotKeepingPosition(RectTransform rectTransform, Vector2 newPivot){
		Vector2 size = rectTransform.rect.size;
		Vector2 deltaPivot = rectTransform.pivot - newPivot;
		Vector3 deltaPosition = new Vector3(deltaPivot.x * size.x, deltaPivot.y * size.y);
		rectTransform.pivot = newPivot;
		rectTransform.localPosition -= deltaPosition;
 	}

	public static void WorldToScreenSpace(RectTransform transform, Vector3 worldPosition){
		// The hierarchy root must be a RectTransform, or this cast throws an InvalidCastException.
		RectTransform canvasRect = (RectTransform)transform.root;
		transform.anchoredPosition = WorldToScreenSpacePoint(canvasRect, worldPosition);
	}

	public static Vector2 WorldToScreenSpacePoint(RectTransform canvasRect, Vector3 worldPosition){
		// Viewport coordinates run from 0 to 1 and are then recentred on the canvas middle. For a
		// canvas width of 800 and vt.x 0.75, the result is 600 - 400 = 200, which lines up only
		// when the element is anchored at the canvas centre.
		Vector2 vt = Camera.main.WorldToViewportPoint(worldPosition);
		Vector2 v = new Vector2 (
			vt.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f,
			vt.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f
		);
		return v;
	}

	public static Rect RectTransformToScreenSpace(RectTransform transform, bool useScale = true){
		Vector2 size = useScale? Vector2.Scale (transform.rect.size, transform.lossyScale): transform.rect.size;
		// Screen y is flipped so the Rect is measured from the top of the screen.
		Rect rect = new Rect(transform.position.x, Screen.height - transform.position.y, size.x, size.y);
		// The pivot shifts move x to the left edge and y to the top edge. With pivot.y 0 and
		// height 50, y drops by 50.
		rect.x -= (transform.pivot.x * size.x);
		rect.y -= ((1.0f - transform.pivot.y) * size.y);
		return rect;
	}
}
