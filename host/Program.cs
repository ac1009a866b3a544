using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the Unity player's part. Registers the game's assets and scenes, loads the
/// first scene, runs frames until the menu has run for a few seconds (or the game quits), and ends.
/// The game's log goes to the console.
/// </summary>
public static class Program
{
	const float FRAME = 1f / 30f;

	public static int Main(string[] args)
	{
		GameWorld.Register();
		SceneManager.LoadScene("Start");
		float menuTime = 0f;
		while (!Engine.QuitRequested && menuTime < 3f && Time.frameCount < 3000)
		{
			Engine.Frame(FRAME);
			menuTime = SceneManager.GetActiveScene().name == "Menu" ? menuTime + FRAME : 0f;
		}
		Console.WriteLine("Host: scene " + SceneManager.GetActiveScene().name + " after " + Time.frameCount + " frames; data in " + Application.persistentDataPath);
		return SceneManager.GetActiveScene().name == "Menu" ? 0 : 1;
	}
}
