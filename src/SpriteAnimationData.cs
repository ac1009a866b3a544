using System.Collections.Generic;

/// <summary>
/// A frame animation: the sprites named prefix + number (formatted with numberFormat) from "from"
/// to "to", played backwards when to is below from, each shown frameDelay seconds. A pyramid
/// animation goes back down after reaching "to", so as a loop it swings to and fro.
/// </summary>
public class SpriteAnimationData
{
	public readonly string[] frames;
	public readonly float frameDelay;

	public SpriteAnimationData(string prefix, int from, int to, float frameDelay, bool pyramid, string numberFormat)
	{
		List<string> names = new List<string>();
		int step = (to >= from) ? 1 : -1;
		for (int i = from; i != to + step; i += step)
		{
			names.Add(prefix + i.ToString(numberFormat));
		}

		// 1, 2, 3 becomes 1, 2, 3, 2: neither end is repeated, so the loop joins smoothly.
		if (pyramid)
		{
			for (int i = names.Count - 2; i > 0; i--)
			{
				names.Add(names[i]);
			}
		}

		frames = names.ToArray();
		this.frameDelay = frameDelay;
	}

	/// <summary>
	/// Seconds one pass takes at speed 1.
	/// </summary>
	public float duration
	{
		get { return frames.Length * frameDelay; }
	}
}
