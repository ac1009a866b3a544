// Stands in for DOTween's ShortcutExtensions: the tween shortcuts on Transform and Material, and DOKill.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Tweens of a Transform's position, rotation and scale, of a Material's color, and killing by target.</summary>
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return TweenFactory.VectorTo(target, duration, () => target.position, v => target.position = v, endValue, new VectorOptions(snapping));
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return TweenFactory.FloatTo(target, duration, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return TweenFactory.FloatTo(target, duration, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return TweenFactory.VectorTo(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return TweenFactory.FloatTo(target, duration, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return TweenFactory.FloatTo(target, duration, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue);
		}

		/// <summary>Tweens localScale.</summary>
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return TweenFactory.VectorTo(target, duration, () => target.localScale, v => target.localScale = v, endValue);
		}

		/// <summary>Tweens localScale to the same value on every axis.</summary>
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>Tweens the world rotation to the given euler angles.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return TweenFactory.RotationTo(target, duration, () => target.rotation, q => target.rotation = q, endValue, mode);
		}

		/// <summary>Tweens the local rotation to the given euler angles.</summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return TweenFactory.RotationTo(target, duration, () => target.localRotation, q => target.localRotation = q, endValue, mode);
		}

		/// <summary>Jumps to a world position; the returned sequence targets the transform.</summary>
		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return TweenFactory.Jump(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration, snapping);
		}

		/// <summary>Jumps to a local position; the returned sequence targets the transform.</summary>
		public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return TweenFactory.Jump(target, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration, snapping);
		}

		/// <summary>Shakes the world position in x and y, vibrato shakes per second of strength fading to 0.</summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato)
		{
			return TweenFactory.Shake(target, duration, () => target.position, v => target.position = v, strength, vibrato);
		}

		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return TweenFactory.ColorTo(target, duration, () => target.color, c => target.color = c, endValue);
		}

		/// <summary>Kills the tweens made on this component (a sequence only when it targets it, as DOJump's does).</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return TweenManager.KillByTarget(target, complete);
		}
	}
}
