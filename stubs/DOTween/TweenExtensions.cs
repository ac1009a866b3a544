// Stands in for DOTween's TweenExtensions: controlling a tween (pause, play, restart, kill) and asking its state.
namespace DG.Tweening
{
	/// <summary>Control and state of a tween. Tweens inside a sequence are controlled through the sequence.</summary>
	public static class TweenExtensions
	{
		/// <summary>Stops advancing the tween where it is.</summary>
		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.sequenceParent == null) t.playing = false;
			return t;
		}

		/// <summary>Resumes a paused tween (a completed one stays completed).</summary>
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.sequenceParent == null && !t.completed) t.playing = true;
			return t;
		}

		/// <summary>Puts the tween back at its start values and plays it from the beginning.</summary>
		public static void Restart(this Tween t, bool includeDelay = true)
		{
			if (t != null) t.DoRestart();
		}

		/// <summary>Kills the tween; with complete, it first goes to its end and calls OnComplete (not with infinite loops).</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null) t.DoKill(complete);
		}

		/// <summary>False once the tween was killed.</summary>
		public static bool IsActive(this Tween t)
		{
			return t != null && t.active;
		}

		/// <summary>True while the tween is alive, not paused and not completed.</summary>
		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active && t.playing;
		}
	}
}
