// Stands in for DOTween's tween manager: the list of playing root tweens, advanced once a frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>Holds the root tweens and advances them from the hidden DOTweenComponent's Update.</summary>
	internal static class TweenManager
	{
		static readonly List<Tween> _tweens = new List<Tween>();
		static DOTweenComponent _component;

		internal static void Add(Tween tween)
		{
			if (_component == null)
			{
				var go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				_component = go.AddComponent<DOTweenComponent>();
			}
			_tweens.Add(tween);
		}

		/// <summary>Advances every root tween made before this frame's update, then drops killed and nested ones.</summary>
		internal static void Update(float deltaTime)
		{
			int count = _tweens.Count;
			for (int i = 0; i < count && i < _tweens.Count; i++)
			{
				Tween tween = _tweens[i];
				if (tween.sequenceParent == null) tween.Advance(deltaTime);
			}
			_tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
		}

		/// <summary>Kills the root tweens whose target is the given object; returns how many.</summary>
		internal static int KillByTarget(object target, bool complete)
		{
			int killed = 0;
			foreach (Tween tween in _tweens.ToArray())
			{
				if (tween.active && tween.sequenceParent == null && ReferenceEquals(tween.target, target))
				{
					tween.DoKill(complete);
					killed++;
				}
			}
			return killed;
		}

		/// <summary>Forgets every tween when the hidden component goes (Engine.Reset).</summary>
		internal static void Clear(DOTweenComponent component)
		{
			if (_component != component) return;
			foreach (Tween tween in _tweens) tween.active = false;
			_tweens.Clear();
			_component = null;
		}
	}
}
