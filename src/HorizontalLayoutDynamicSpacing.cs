/*
 * Keeps the HorizontalLayoutGroup's spacing at widthRatio times this rect's width; for example, a
 * width of 500 with 0.2 gives 100. It updates on resize and whenever widthRatio changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[ExecuteInEditMode]
public class HorizontalLayoutDynamicSpacing : MonoBehaviour
{
	public float widthRatio = 0.2f;

	private HorizontalLayoutGroup _layout;
	/// <summary>
	/// The last ratio applied. Update compares against it so that edits to widthRatio take effect
	/// without a resize.
	/// </summary>
	private float _previousWidthRatio = -1f;


	void Start()
	{
		_layout = GetComponent<HorizontalLayoutGroup>();
		UpdateLayout();
	}

	void Update()
	{
		if (_previousWidthRatio != widthRatio)
		{
			UpdateLayout();
		}
	}

	void OnRectTransformDimensionsChange()
	{
		UpdateLayout();
	}

	void UpdateLayout()
	{
		_previousWidthRatio = widthRatio;
		if (_layout != null)
		{
			float width = gameObject.GetComponent<RectTransform>().rect.width;

			_layout.spacing = width * widthRatio;
		}
	}
}
