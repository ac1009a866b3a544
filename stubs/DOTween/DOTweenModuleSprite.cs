// Stands in for DOTween's sprite module: the tween shortcuts on SpriteRenderer.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Tweens of a SpriteRenderer's color.</summary>
	public static class DOTweenModuleSprite
	{
		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return TweenFactory.ColorTo(target, duration, () => target.color, c => target.color = c, endValue);
		}

		/// <summary>Tweens the alpha only.</summary>
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return TweenFactory.AlphaTo(target, duration, () => target.color, c => target.color = c, endValue);
		}
	}
}
