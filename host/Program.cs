using System;

/// <summary>
/// The start: plays the Unity player's part. Registers the scenes, loads the first one, runs frames
/// until the game has run for a few seconds, and ends.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Console.WriteLine("Host: the engine stand-in is not in yet.");
		return 0;
	}
}
