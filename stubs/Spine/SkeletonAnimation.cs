// Stands in for spine-unity's SkeletonAnimation: the component that plays a skeleton's animations (no drawing).
using System;
using Spine;
using UnityEngine;

namespace Spine.Unity
{
	/// <summary>
	/// Holds the skeleton and its animation state and advances the state by Time.deltaTime times timeScale each
	/// frame. Setting AnimationName plays that animation of skeleton.Data on track 0 with the current loop flag.
	/// On Awake the skeleton is a copy of skeletonDataAsset's and the inspector's animation (startingAnimation) starts.
	/// </summary>
	public class SkeletonAnimation : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string startingAnimation;
		[NonSerialized] public Skeleton skeleton = new Skeleton();
		[NonSerialized] public Spine.AnimationState state = new Spine.AnimationState();
		public bool loop;
		public float timeScale = 1f;

		/// <summary>The animation on track 0 (null when none); setting a new name starts it.</summary>
		public string AnimationName
		{
			get
			{
				TrackEntry entry = state.GetCurrent(0);
				return entry == null ? null : entry.Animation.Name;
			}
			set
			{
				if (value == AnimationName) return;
				Spine.Animation animation = skeleton.Data.FindAnimation(value);
				if (animation == null) throw new ArgumentException("Animation not found: " + value);
				state.SetAnimation(0, animation, loop);
			}
		}

		void Awake()
		{
			if (skeletonDataAsset != null)
			{
				skeleton = new Skeleton(skeletonDataAsset.skeleton);
			}
			if (!string.IsNullOrEmpty(startingAnimation))
			{
				AnimationName = startingAnimation;
			}
		}

		void Update()
		{
			state.Update(Time.deltaTime * timeScale);
		}
	}
}
