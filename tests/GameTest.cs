using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts as a fresh run of the game on its own data folder, with the
/// host's assets and scenes registered, and fails on any exception the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir;
	protected readonly List<string> log = new List<string>();
	readonly List<string> _exceptions = new List<string>();

	protected GameTest()
	{
		dataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", null);
		Application.logMessageReceived += OnLog;
		Restart();
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Engine.Reset();
	}

	void OnLog(string message, string stackTrace, LogType type)
	{
		log.Add(message);
		if (type == LogType.Exception)
		{
			_exceptions.Add(message + "\n" + stackTrace);
		}
	}

	/// <summary>What a new start of the program has: no objects, no loaded player, the same disk.</summary>
	protected void Restart()
	{
		Engine.Reset();
		ResetStatic(typeof(PlayerStats), "_instance");
		ResetStatic(typeof(InventoryData), "_instance");
		GameWorld.Register();
	}

	static void ResetStatic(Type type, string field)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	/// <summary>Runs frames of 1/30 s until the condition holds; fails after the given seconds.</summary>
	protected void RunUntil(Func<bool> condition, float seconds = 30f)
	{
		for (float t = 0f; !condition(); t += 1f / 30f)
		{
			Assert.True(t < seconds, "timed out");
			Engine.Frame(1f / 30f);
			Assert.Empty(_exceptions);
		}
	}

	/// <summary>Runs frames of 1/30 s for the given seconds of game time.</summary>
	protected void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += 1f / 30f)
		{
			Engine.Frame(1f / 30f);
		}
		Assert.Empty(_exceptions);
	}

	protected static bool InScene(string name)
	{
		return SceneManager.GetActiveScene().name == name;
	}
}
