using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the Unity player's part. Registers the scenes, loads the first one, runs frames
/// until the game has run for a few seconds or quits, and ends. The log goes to the console.
/// </summary>
public static class Program
{
	const float FRAME = 1f / 30f;

	public static int Main(string[] args)
	{
		SceneManager.RegisterScene("Start", () => new GameObject("Start"));
		SceneManager.LoadScene("Start");
		float sceneTime = 0f;
		string scene = SceneManager.GetActiveScene().name;
		while (!Engine.QuitRequested && sceneTime < 3f)
		{
			Engine.Frame(FRAME);
			sceneTime = SceneManager.GetActiveScene().name == scene ? sceneTime + FRAME : 0f;
			scene = SceneManager.GetActiveScene().name;
		}
		Console.WriteLine("Host: ended in scene " + scene + " after " + Time.frameCount + " frames.");
		return 0;
	}
}
