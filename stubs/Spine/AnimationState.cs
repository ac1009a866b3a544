// Stands in for Spine's AnimationState: the animations playing on tracks, advanced by the skeleton component.
using System.Collections.Generic;

namespace Spine
{
	/// <summary>Tracks of animations; Update advances their track times.</summary>
	public class AnimationState
	{
		readonly List<TrackEntry> _tracks = new List<TrackEntry>();

		/// <summary>Plays the animation on the track from its start, replacing what played there.</summary>
		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			while (_tracks.Count <= trackIndex) _tracks.Add(null);
			var entry = new TrackEntry(animation, loop);
			_tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>The entry playing on the track, or null.</summary>
		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex >= 0 && trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
		}

		/// <summary>Advances every track by delta seconds.</summary>
		public void Update(float delta)
		{
			foreach (TrackEntry entry in _tracks)
				if (entry != null) entry.TrackTime += delta;
		}
	}
}
