using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Snaps the scroll to the active child nearest the focus point once the player lets go and the
/// scroll has slowed down, and raises onScrollRectSnapRelaxed when it settles on that child.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	/// <summary>
	/// Where a snapped child sits, as a fraction of the viewport from its bottom (or left) edge.
	/// </summary>
	[Range(0.0f, 1.0f)]
	public float normalizedViewportFocusPoint = 0.5f;
	public float snapDuration = 0.25f;
	/// <summary>
	/// Scroll speed in pixels per second under which the snap takes over.
	/// </summary>
	public float relaxSpeed = 100.0f;
	public UnityEvent<int, Transform> onScrollRectSnapRelaxed = new UnityEvent<int, Transform>();

	private ScrollRect _scroll;
	private bool _dragging;
	private bool _relaxed;
	private bool _snapping;
	private int _targetIndex;
	private float _startPosition;
	private float _elapsed;
	private float _relaxedPosition;
	private int _relaxedNumActiveChildren;

	private void Awake()
	{
		_scroll = GetComponent<ScrollRect>();
	}

	private void OnEnable()
	{
		// Each enable settles again, so listeners learn which child is in focus.
		_dragging = false;
		_relaxed = false;
		_snapping = false;
	}

	public int GetNumActiveChildren()
	{
		int count = 0;
		for (int i = 0; i < _scroll.content.childCount; i++)
		{
			if (_scroll.content.GetChild(i).gameObject.activeSelf)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Animated snap to the given child of the content; other transforms are ignored.
	/// </summary>
	public void ScrollToChild(Transform child)
	{
		if (child.parent == _scroll.content)
		{
			ScrollToChild(child.GetSiblingIndex(), true);
		}
	}

	public void ScrollToChild(int index, bool animate)
	{
		if (index < 0 || index >= _scroll.content.childCount)
		{
			return;
		}

		_scroll.StopMovement();
		_targetIndex = index;
		_relaxed = false;

		if (animate)
		{
			StartSnap();
		}
		else
		{
			SetPosition(GetChildPosition(index));
			Relax();
		}
	}

	private void Update()
	{
		if (_dragging)
		{
			return;
		}

		if (_snapping)
		{
			_elapsed += Time.unscaledDeltaTime;
			float t = snapDuration > 0f ? Mathf.Clamp01(_elapsed / snapDuration) : 1f;
			SetPosition(Mathf.Lerp(_startPosition, GetChildPosition(_targetIndex), Easing.Cubic.Out(t)));
			if (t >= 1f)
			{
				_snapping = false;
				Relax();
			}
			return;
		}

		// Settled, and still resting where it settled on the same children.
		if (_relaxed && Mathf.Abs(GetPosition() - _relaxedPosition) < 0.0001f && GetNumActiveChildren() == _relaxedNumActiveChildren)
		{
			return;
		}
		_relaxed = false;

		if (_scroll.velocity.magnitude < relaxSpeed)
		{
			int nearest = GetNearestChildIndex();
			if (nearest >= 0)
			{
				_scroll.StopMovement();
				_targetIndex = nearest;
				StartSnap();
			}
		}
	}

	private void StartSnap()
	{
		_startPosition = GetPosition();
		_elapsed = 0f;
		_snapping = true;
	}

	private void Relax()
	{
		_relaxed = true;
		_relaxedPosition = GetPosition();
		_relaxedNumActiveChildren = GetNumActiveChildren();
		onScrollRectSnapRelaxed.Invoke(_targetIndex, _scroll.content.GetChild(_targetIndex));
	}

	/// <summary>
	/// The active child whose focus offset is closest to the current scroll offset, or -1 when no
	/// child is active.
	/// </summary>
	private int GetNearestChildIndex()
	{
		float current = GetPosition() * GetScrollableSize();
		int nearest = -1;
		float nearestDistance = float.MaxValue;
		for (int i = 0; i < _scroll.content.childCount; i++)
		{
			if (!_scroll.content.GetChild(i).gameObject.activeSelf)
			{
				continue;
			}
			float distance = Mathf.Abs(GetChildOffset(i) - current);
			if (distance < nearestDistance)
			{
				nearest = i;
				nearestDistance = distance;
			}
		}
		return nearest;
	}

	/// <summary>
	/// Pixels the content has to scroll for the child to sit at the focus point. For content 1000
	/// high with pivot 0, a child at y 500, viewport 200 and focus 0.5: 500 - 100 = 400.
	/// </summary>
	private float GetChildOffset(int index)
	{
		Transform child = _scroll.content.GetChild(index);
		if (_scroll.horizontal)
		{
			return _scroll.content.rect.size.x * _scroll.content.pivot.x + child.localPosition.x - _scroll.viewport.rect.size.x * normalizedViewportFocusPoint;
		}
		return _scroll.content.rect.size.y * _scroll.content.pivot.y + child.localPosition.y - _scroll.viewport.rect.size.y * normalizedViewportFocusPoint;
	}

	/// <summary>
	/// How far the content can scroll, in pixels; zero or less when it fits in the viewport.
	/// </summary>
	private float GetScrollableSize()
	{
		Vector2 size = _scroll.content.rect.size - _scroll.viewport.rect.size;
		return _scroll.horizontal ? size.x : size.y;
	}

	/// <summary>
	/// Normalized scroll position that brings the child to the focus point, clamped to 0..1.
	/// </summary>
	private float GetChildPosition(int index)
	{
		float scrollableSize = GetScrollableSize();
		return scrollableSize > 0f ? Mathf.Clamp01(GetChildOffset(index) / scrollableSize) : 0f;
	}

	private float GetPosition()
	{
		return _scroll.horizontal ? _scroll.horizontalNormalizedPosition : _scroll.verticalNormalizedPosition;
	}

	private void SetPosition(float position)
	{
		if (_scroll.horizontal)
		{
			_scroll.horizontalNormalizedPosition = position;
		}
		else
		{
			_scroll.verticalNormalizedPosition = position;
		}
	}

	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	{
		// The player's drag takes over from any snap in progress.
		_dragging = true;
		_snapping = false;
		_relaxed = false;
	}

	void IEndDragHandler.OnEndDrag(PointerEventData eventData)
	{
		_dragging = false;
	}
}
