// Stands in for DOTween's ease evaluation: the curves of the Ease values.
namespace DG.Tweening.Core
{
	/// <summary>Maps the elapsed fraction of a tween (0..1) to its eased fraction.</summary>
	internal static class EaseManager
	{
		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			switch (ease)
			{
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return -t * (t - 2f);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
				default: return t;
			}
		}
	}
}
