/*
 * Resizes the GridLayoutGroup's cells so its children fill this RectTransform. It recalculates at
 * Start and whenever the rect changes size, in edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GridLayoutDynamicCellSize : MonoBehaviour
{
	private GridLayoutGroup _layout;

	void Start ()
	{
		_layout = GetComponent<GridLayoutGroup> ();
		UpdateLayout ();
	}
	void OnRectTransformDimensionsChange ()
	{
		UpdateLayout ();
	}

	void UpdateLayout ()
	{
		if (_layout != null && transform.childCount > 0)
		{
			int rows = 0;
			int columns = 0;

			// Only fixed column or fixed row constraints are handled. With Flexible, rows and
			// columns stay 0 and the cell size is left as it is.
			switch (_layout.constraint)
			{
				case GridLayoutGroup.Constraint.FixedColumnCount:
				{
					columns = _layout.constraintCount;
					rows = Mathf.CeilToInt ((float)transform.childCount / (float)columns);
					break;
				}
				case GridLayoutGroup.Constraint.FixedRowCount:
				{
					rows = _layout.constraintCount;
					columns = Mathf.CeilToInt ((float)transform.childCount / (float)rows);
					break;
				}
				default:
					break;
			}

			// Example: a 300x200 rect with 3 fixed columns, 7 children and spacing 10 gives rows =
			// ceil(7/3) = 3, a free area of 280x180 and cells of 93.3x60.
			if (rows > 0 && columns > 0)
			{
				Vector2 area = gameObject.GetComponent<RectTransform> ().rect.size;
				Vector2 spacing = new Vector2 ((columns - 1) * _layout.spacing.x, (rows - 1) * _layout.spacing.y);

				Vector2 actualArea = area - spacing;

				actualArea.x = Mathf.Max (0f, actualArea.x);
				actualArea.y = Mathf.Max (0f, actualArea.y);

				_layout.cellSize = new Vector2 (actualArea.x / columns, actualArea.y / rows);
			}
		}
	}
}
