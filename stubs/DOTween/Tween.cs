// Stands in for DOTween's Tween: the base of tweeners and sequences (timing, loops, play state, completion).
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// A tween or sequence. Root tweens are advanced each frame by the tween manager with Time.deltaTime times
	/// timeScale; tweens appended to a sequence are driven by it instead.
	/// </summary>
	public abstract class Tween
	{
		/// <summary>Speed of this tween: 1 is normal, 2 twice as fast.</summary>
		public float timeScale = 1f;

		internal object target;
		internal float duration;
		internal int loops = 1;
		internal Ease ease;
		internal bool autoKill = true;
		internal TweenCallback onComplete;
		internal Sequence sequenceParent;
		internal bool active = true;
		internal bool playing = true;
		internal bool completed;
		internal float position;
		internal int completedLoops;

		/// <summary>Applies the state at a time inside one loop (0..duration).</summary>
		internal abstract void Render(float time);

		/// <summary>Puts back the state at time 0 on what has already been rendered.</summary>
		internal abstract void Rewind();

		/// <summary>True when this tween's target (or that of a tween it holds) is a destroyed Unity object.</summary>
		internal abstract bool TargetDestroyed();

		/// <summary>Length of all loops (one loop when infinite).</summary>
		internal float FullDuration => loops > 1 ? duration * loops : duration;

		/// <summary>Advances a root tween by one frame's delta time.</summary>
		internal void Advance(float deltaTime)
		{
			if (!active || !playing) return;
			if (TargetDestroyed())
			{
				active = false;
				return;
			}
			position += deltaTime * timeScale;
			while (active && playing)
			{
				if (position < duration)
				{
					Render(position);
					return;
				}
				Render(duration);
				if (!active) return;
				completedLoops++;
				if (loops != -1 && completedLoops >= loops)
				{
					Finish();
					return;
				}
				position = duration > 0f ? position - duration : 0f;
				Rewind();
				if (duration <= 0f) return;
			}
		}

		/// <summary>Renders the end state of a nested tween's time (all its loops laid out one after another).</summary>
		internal void RenderNested(float time)
		{
			if (loops > 1 && duration > 0f && time < FullDuration)
			{
				int loop = (int)(time / duration);
				Render(time - loop * duration);
			}
			else
			{
				Render(Math.Min(time, duration));
			}
		}

		/// <summary>Goes to the end (unless loops are infinite), calls OnComplete.</summary>
		internal void Complete()
		{
			if (!active || completed || loops == -1) return;
			Render(duration);
			if (!active) return;
			completedLoops = loops;
			Finish();
		}

		/// <summary>Goes back to the start and plays.</summary>
		internal void DoRestart()
		{
			if (!active || sequenceParent != null) return;
			Rewind();
			position = 0f;
			completedLoops = 0;
			completed = false;
			playing = true;
		}

		internal void DoKill(bool complete)
		{
			if (!active || sequenceParent != null) return;
			if (complete) Complete();
			active = false;
			playing = false;
		}

		void Finish()
		{
			position = duration;
			completed = true;
			playing = false;
			Call(onComplete);
			if (autoKill) active = false;
		}

		/// <summary>Runs a callback; an exception in it is logged and the tween goes on, as in DOTween's safe mode.</summary>
		internal static void Call(TweenCallback callback)
		{
			if (callback == null) return;
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		internal static bool IsDestroyed(object target) => target is UnityEngine.Object o && o == null;
	}
}
