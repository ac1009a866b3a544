// Stands in for spine-unity's SkeletonDataAsset: the skeleton asset a SkeletonAnimation plays, here its skeleton in the setup pose (set up by the host, as the asset would hold it).
using System;
using UnityEngine;

namespace Spine.Unity
{
	/// <summary>A skeleton asset: bones, slots and animations in the setup pose; each SkeletonAnimation plays a copy.</summary>
	public class SkeletonDataAsset : ScriptableObject
	{
		[NonSerialized] public Skeleton skeleton = new Skeleton();
	}
}
