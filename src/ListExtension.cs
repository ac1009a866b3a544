using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
	/// <summary>
	/// Shuffles the list in place (Fisher-Yates) with UnityEngine.Random.
	/// </summary>
	public static void Shuffle<T>(this List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T value = list[i];
			list[i] = list[j];
			list[j] = value;
		}
	}
}
