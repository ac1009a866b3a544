// Stands in for DOTween's UI module: the tween shortcuts on UI graphics (Image, Text) and CanvasGroup.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>Tweens of a Graphic's color and alpha, and of a CanvasGroup's alpha.</summary>
	public static class DOTweenModuleUI
	{
		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return TweenFactory.ColorTo(target, duration, () => target.color, c => target.color = c, endValue);
		}

		/// <summary>Tweens the alpha only.</summary>
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return TweenFactory.AlphaTo(target, duration, () => target.color, c => target.color = c, endValue);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return TweenFactory.FloatTo(target, duration, () => target.alpha, a => target.alpha = a, endValue);
		}
	}
}
