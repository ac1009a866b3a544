/*
 * Fits its RectTransform's anchors to the screen's safe area, checking every frame and applying
 * only when the computed rectangle changes. Each axis can be turned off to span the full screen on
 * that axis, and the exclude margins widen the area outward by that many pixels per side, clamped
 * to the screen. An editor gizmo draws the area without margins, plus the margin lines.
 */
using UnityEngine;

public class UISafeArea : MonoBehaviour
{
    [ConditionalHide("horizontal", true)]
	public float excludeMarginLeft;

	[ConditionalHide("horizontal", true)]
	public float excludeMarginRight;

	[ConditionalHide("vertical", true)]
	public float excludeMarginTop;

	[ConditionalHide("vertical", true)]
	public float excludeMarginBottom;

	public bool horizontal = true;
	public bool vertical = true;

	/// <summary>
	/// Compared with each frame's result so unchanged anchors are not reassigned.
	/// </summary>
	Rect _lastSafeAreaApplied = new Rect ();

	void Awake()
	{
		ApplySafeArea ();
	}

	void Update()
	{
		ApplySafeArea ();
	}

	Rect GetSafeArea(bool withMargins = true)
	{
		Rect safeArea = Screen.safeArea;

		if (!horizontal)
		{
			safeArea.x = 0f;
			// A disabled axis spans the whole screen on that axis, ignoring the device's insets.
			safeArea.width = Screen.width;
		}

		if (!vertical)
		{
			safeArea.y = 0f;
			safeArea.height = Screen.height;
		}

		if (withMargins)
		{
			// with margins
			if (horizontal)
            {
                // Margins grow the area outward: with a safe xMin of 80 and a left margin of 50,
                // xMin becomes 30; a margin of 100 clamps it to 0.
                safeArea.xMin = Mathf.Max(0f, safeArea.xMin - excludeMarginLeft);
                safeArea.xMax = Mathf.Min(Screen.width, safeArea.xMax + excludeMarginRight);
            }
			if (vertical)
            {
                safeArea.yMin = Mathf.Max(0f, safeArea.yMin - excludeMarginBottom);
                safeArea.yMax = Mathf.Min(Screen.height, safeArea.yMax + excludeMarginTop);
            }
		}

		return safeArea;
	}

	void ApplySafeArea()
	{
		Rect safeArea = GetSafeArea();

		if (safeArea == _lastSafeAreaApplied)
			return;

		// record the last safe area that has been applied
		_lastSafeAreaApplied = safeArea;

		RectTransform parentRectTransform = GetComponent<RectTransform>();

		Vector2 anchorMin = safeArea.position;
		Vector2 anchorMax = safeArea.position + safeArea.size;
		// Anchors are screen fractions: a safe area from x=80 to 1840 on a 1920-wide screen gives
		// anchor x 0.0417 to 0.9583.
		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;

		parentRectTransform.anchorMin = anchorMin;
		parentRectTransform.anchorMax = anchorMax;
	}

	void OnDrawGizmosSelected()
	{
		// draw safe area with margins
		Rect sa = GetSafeArea(false);

		Vector3[] worldCorners =  new Vector3[4];
		GetComponent<RectTransform>().GetWorldCorners(worldCorners);

        Vector2 worldCornersMin = worldCorners[0];
        Vector2 worldCornersMax = worldCorners[2];

		Rect rt = new Rect(worldCornersMin, worldCornersMax - worldCornersMin);
		// Draws nothing when the rect already matches the margin-free safe area; green marks that
		// area, cyan the margin lines.
		if(sa != rt)
		{
            Gizmos.color = Color.green;

			if (horizontal && vertical)
			{
				Gizmos.DrawWireCube (sa.center, sa.size);
			}
			else if(horizontal)
			{
				Gizmos.DrawLine(new Vector2(sa.min.x, rt.min.y), new Vector2(sa.min.x, rt.max.y));
				Gizmos.DrawLine(new Vector2(sa.max.x, rt.min.y), new Vector2(sa.max.x, rt.max.y));
			}
			else if(vertical)
			{
                Gizmos.DrawLine(new Vector2(rt.min.x, sa.min.y), new Vector2(rt.max.x, sa.min.y));
                Gizmos.DrawLine(new Vector2(rt.min.x, sa.max.y), new Vector2(rt.max.x, sa.max.y));
			}

			Gizmos.color = Color.cyan;

            if (horizontal && excludeMarginLeft != 0f)
			{
                Gizmos.DrawLine(new Vector2(excludeMarginLeft, rt.min.y), new Vector2(excludeMarginLeft, rt.max.y));
			}

            if (horizontal && excludeMarginRight != 0f)
            {
                Gizmos.DrawLine(new Vector2(worldCornersMax.x - excludeMarginRight, rt.min.y), new Vector2(worldCornersMax.x - excludeMarginRight, rt.max.y));
            }

            if (vertical && excludeMarginBottom != 0f)
			{
                Gizmos.DrawLine(new Vector2(rt.min.x, excludeMarginBottom), new Vector2(rt.max.x, excludeMarginBottom));
			}

            if (vertical && excludeMarginTop != 0f)
            {
                Gizmos.DrawLine(new Vector2(rt.min.x, worldCornersMax.y - excludeMarginTop), new Vector2(rt.max.x, worldCornersMax.y - excludeMarginTop));
            }
		}
	}
}
