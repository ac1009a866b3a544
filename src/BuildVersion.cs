using UnityEngine;

/// <summary>
/// An app version "major.minor.patch", ordered part by part. Missing or unreadable parts count
/// as 0.
/// </summary>
public class BuildVersion
{
	private int[] _parts = new int[3];

	public BuildVersion(string version)
	{
		string[] parts = (version ?? string.Empty).Split('.');
		for (int i = 0; i < _parts.Length && i < parts.Length; i++)
		{
			int.TryParse(parts[i], out _parts[i]);
		}
	}

	public static BuildVersion GetAppVersion()
	{
		return new BuildVersion(Application.version);
	}

	public int CompareTo(BuildVersion other)
	{
		for (int i = 0; i < _parts.Length; i++)
		{
			int compare = _parts[i].CompareTo(other._parts[i]);
			if (compare != 0)
			{
				return compare;
			}
		}
		return 0;
	}

	public override string ToString()
	{
		return string.Join(".", _parts);
	}
}
