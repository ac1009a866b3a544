/*
 * Boots the Start scene twice: the first run must create and save a full-energy player, then a
 * saved money change must survive a restart into a newly loaded player that also lists the running
 * version.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTest : GameTest
{
	const string SAVED = "[SaveGameManager] Local data saved";

	[Fact]
	public void FirstStartSavesANewPlayerAndTheNextStartLoadsIt()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
		RunUntil(() => InScene("Menu") && log.Contains(SAVED));
		PlayerStats first = PlayerStats.instance;
		Assert.Equal(first.maxEnergy, first.currencyEnergy);
		string save = File.ReadAllText(Path.Combine(dataDir, "sd.dat"));
		Assert.DoesNotContain("currencyEnergy", save);

		first.currencyMoney = 1234;
		// Clearing the log makes the wait below match only this save's message, not the first
		// run's.
		log.Clear();
		first.Save();
		RunUntil(() => log.Contains(SAVED));
		Restart();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
		RunUntil(() => InScene("Menu"));
		Assert.NotSame(first, PlayerStats.instance);
		Assert.Equal(1234, PlayerStats.instance.currencyMoney);
		Assert.Contains(Application.version, PlayerStats.instance.installedVersions);
	}
}
