// Stands in for DOTween's Tweener: a tween of one value of a target, from the value it has when the tween starts.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
	/// <summary>
	/// Tweens one value of its target. The start value is read the first time the tween is applied (when it starts
	/// playing, or when its sequence reaches it); the eased fraction 0..1 is then handed to the setter.
	/// </summary>
	public sealed class Tweener : Tween
	{
		readonly Action _readStart;
		readonly Action<float> _apply;
		bool _started;

		internal Tweener(object target, float duration, Action readStart, Action<float> apply)
		{
			this.target = target;
			this.duration = Math.Max(0f, duration);
			ease = Ease.OutQuad;
			_readStart = readStart;
			_apply = apply;
			TweenManager.Add(this);
		}

		internal override void Render(float time)
		{
			if (!_started)
			{
				_started = true;
				_readStart();
			}
			_apply(EaseManager.Evaluate(ease, duration > 0f ? time / duration : 1f));
		}

		internal override void Rewind()
		{
			if (_started) _apply(EaseManager.Evaluate(ease, 0f));
		}

		internal override bool TargetDestroyed() => IsDestroyed(target);
	}
}
