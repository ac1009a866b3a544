// Stands in for DOTween's tweener setup: makes tweeners of floats, vectors and colors from a getter and a setter.
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>Builds the tweeners behind the shortcuts: the start value is read when the tween starts.</summary>
	internal static class TweenFactory
	{
		internal static Tweener FloatTo(object target, float duration, Func<float> getter, Action<float> setter, float endValue)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = getter(), e => setter(from + (endValue - from) * e));
		}

		internal static Tweener VectorTo(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, VectorOptions options = default)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration, () => from = getter(), e => setter(options.Apply(from + (endValue - from) * e)));
		}

		internal static Tweener ColorTo(object target, float duration, Func<Color> getter, Action<Color> setter, Color endValue)
		{
			Color from = default;
			return new Tweener(target, duration, () => from = getter(), e => setter(new Color(
				from.r + (endValue.r - from.r) * e,
				from.g + (endValue.g - from.g) * e,
				from.b + (endValue.b - from.b) * e,
				from.a + (endValue.a - from.a) * e)));
		}

		/// <summary>Tweens only the alpha; the color's other channels are read again each time, so other changes to them stay.</summary>
		internal static Tweener AlphaTo(object target, float duration, Func<Color> getter, Action<Color> setter, float endValue)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = getter().a, e =>
			{
				Color c = getter();
				c.a = from + (endValue - from) * e;
				setter(c);
			});
		}

		/// <summary>Rotation by euler angles: Fast takes the shortest way per axis, WorldAxisAdd adds the angles to the start rotation.</summary>
		internal static Tweener RotationTo(object target, float duration, Func<Quaternion> getter, Action<Quaternion> setter, Vector3 endValue, RotateMode mode)
		{
			Quaternion fromRotation = Quaternion.identity;
			Vector3 fromEuler = Vector3.zero;
			Vector3 delta = Vector3.zero;
			return new Tweener(target, duration, () =>
			{
				fromRotation = getter();
				fromEuler = fromRotation.eulerAngles;
				delta = new Vector3(Mathf.DeltaAngle(fromEuler.x, endValue.x), Mathf.DeltaAngle(fromEuler.y, endValue.y), Mathf.DeltaAngle(fromEuler.z, endValue.z));
			}, e =>
			{
				if (mode == RotateMode.WorldAxisAdd) setter(Quaternion.Euler(endValue * e) * fromRotation);
				else setter(Quaternion.Euler(fromEuler + delta * e));
			});
		}

		/// <summary>Jumps: moves straight to endValue while rising and falling numJumps times by jumpPower (a parabola per jump).</summary>
		internal static Sequence Jump(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
		{
			if (numJumps < 1) numJumps = 1;
			var options = new VectorOptions(snapping);
			Vector3 from = Vector3.zero;
			Tweener jump = new Tweener(target, duration, () => from = getter(), e =>
			{
				Vector3 p = from + (endValue - from) * e;
				float jumps = e * numJumps;
				float f = jumps - Mathf.Floor(jumps);
				p.y += jumpPower * 4f * f * (1f - f);
				setter(options.Apply(p));
			});
			jump.ease = Ease.Linear;
			Sequence s = new Sequence();
			s.target = target;
			s.DoAppend(jump);
			return s;
		}

		/// <summary>Shakes around the start position: vibrato shakes per second in random directions, fading out, ending at the start.</summary>
		internal static Tweener Shake(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, float strength, int vibrato)
		{
			int segments = Math.Max(2, (int)(vibrato * duration));
			Vector3[] points = new Vector3[segments + 1];
			Tweener shake = new Tweener(target, duration, () =>
			{
				Vector3 start = getter();
				points[0] = start;
				points[segments] = start;
				for (int i = 1; i < segments; i++)
				{
					float angle = UnityEngine.Random.Range(0f, 360f) * Mathf.Deg2Rad;
					float amount = strength * (1f - (float)i / segments);
					points[i] = start + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * amount;
				}
			}, e =>
			{
				float p = e * segments;
				int i = Math.Min((int)p, segments - 1);
				setter(points[i] + (points[i + 1] - points[i]) * (p - i));
			});
			shake.ease = Ease.Linear;
			return shake;
		}
	}
}
