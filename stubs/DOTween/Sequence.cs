// Stands in for DOTween's Sequence: a timeline of tweens, intervals and callbacks played as one tween.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
	/// <summary>
	/// Tweens and callbacks laid out on a timeline. Each frame the sequence applies, in order, every item that has
	/// begun and not yet ended in the current loop; on a new loop it puts back the start values in reverse order.
	/// </summary>
	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public float start;
			public Tween tween;
			public TweenCallback callback;
			public bool done;
			public bool rendered;
		}

		readonly List<Item> _items = new List<Item>();

		internal Sequence()
		{
			ease = Ease.Linear;
			TweenManager.Add(this);
		}

		internal void DoAppend(Tween tween)
		{
			if (tween == null || !tween.active || tween.sequenceParent != null || tween == this) return;
			tween.sequenceParent = this;
			if (tween.loops == -1) tween.loops = 1;
			_items.Add(new Item { start = duration, tween = tween });
			duration += tween.FullDuration;
		}

		internal void DoAppendInterval(float interval)
		{
			if (interval > 0f) duration += interval;
		}

		internal void DoAppendCallback(TweenCallback callback)
		{
			if (callback != null) _items.Add(new Item { start = duration, callback = callback });
		}

		internal void DoPrependInterval(float interval)
		{
			if (interval <= 0f) return;
			foreach (Item item in _items) item.start += interval;
			duration += interval;
		}

		internal override void Render(float time)
		{
			float t = duration > 0f ? EaseManager.Evaluate(ease, time / duration) * duration : 0f;
			for (int i = 0; i < _items.Count && active; i++)
			{
				Item item = _items[i];
				if (item.done || item.start > t) continue;
				if (item.callback != null)
				{
					item.done = true;
					Call(item.callback);
					continue;
				}
				float local = t - item.start;
				float length = item.tween.FullDuration;
				item.rendered = true;
				if (local >= length)
				{
					item.done = true;
					item.tween.RenderNested(length);
				}
				else
				{
					item.tween.RenderNested(local);
				}
			}
		}

		internal override void Rewind()
		{
			for (int i = _items.Count - 1; i >= 0; i--)
			{
				Item item = _items[i];
				if (item.rendered) item.tween.Rewind();
				item.done = false;
				item.rendered = false;
			}
		}

		internal override bool TargetDestroyed()
		{
			if (IsDestroyed(target)) return true;
			foreach (Item item in _items)
				if (item.tween != null && item.tween.TargetDestroyed()) return true;
			return false;
		}
	}
}
