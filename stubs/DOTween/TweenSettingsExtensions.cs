// Stands in for DOTween's TweenSettingsExtensions: settings of tweens and the building of sequences.
namespace DG.Tweening
{
	/// <summary>Chained settings: loops, ease, auto-kill, OnComplete, and a sequence's timeline.</summary>
	public static class TweenSettingsExtensions
	{
		/// <summary>Loops the tween (restarting each time); -1 loops forever, 0 counts as 1.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t == null || !t.active) return t;
			t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
			return t;
		}

		/// <summary>The ease curve of the tween.</summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t == null || !t.active) return t;
			t.ease = ease;
			return t;
		}

		/// <summary>When false the tween stays alive after completing, so it can be restarted.</summary>
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			if (t == null || !t.active) return t;
			t.autoKill = autoKillOnCompletion;
			return t;
		}

		/// <summary>The object the tween is killed by (DOKill on that object).</summary>
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			if (t == null || !t.active) return t;
			t.target = target;
			return t;
		}

		/// <summary>Called once when the tween has played all its loops.</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t == null || !t.active) return t;
			t.onComplete = action;
			return t;
		}

		/// <summary>Adds a tween at the end of the sequence.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && s.active) s.DoAppend(t);
			return s;
		}

		/// <summary>Adds a wait at the end of the sequence.</summary>
		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			if (s != null && s.active) s.DoAppendInterval(interval);
			return s;
		}

		/// <summary>Adds a callback at the end of the sequence.</summary>
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			if (s != null && s.active) s.DoAppendCallback(callback);
			return s;
		}

		/// <summary>Adds a wait at the start of the sequence, moving everything in it later.</summary>
		public static Sequence PrependInterval(this Sequence s, float interval)
		{
			if (s != null && s.active) s.DoPrependInterval(interval);
			return s;
		}
	}
}
