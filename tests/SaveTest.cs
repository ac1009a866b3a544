/*
 * Drives the save system through whole program starts. Each test loads the Start scene, waits
 * until the Menu scene is up and the save manager has logged its local save, then sets money,
 * saves, restarts and checks what was loaded. A device and the cloud are folders chosen through
 * the GAME_DATA_DIR and GAME_CLOUD_DIR environment variables, which UseDevice and UseCloud set.
 * Every test that sets the cloud clears it in a finally block, so later tests run without one.
 * Saved files are read back by decrypting sd.dat with StringCipher into a temporary PlayerStats.
 * Waits rest on log lines, so log is cleared before each wait and cannot match an earlier save's
 * line.
 */
using System;
using System.IO;
using SaveGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The save's jobs beyond the plain round trip (StartTest): a save file the cipher did not make,
/// and the cloud copy (GAME_CLOUD_DIR) with sign-in, loading on another device, conflicts and the
/// version check; then the rules they rest on.
/// </summary>
public class SaveTest : GameTest
{
	// Jobs ---------------------------------------------------------------------------------------

	[Fact]
	public void ATamperedSaveFileLoadsANewPlayer()
	{
		StartGame();
		Save(5000, false);
		// sd.dat in the device's data folder is the save file; its whole text is read as
		// characters so that one of them can be swapped.
		string file = Path.Combine(dataDir, "sd.dat");
		char[] save = File.ReadAllText(file).ToCharArray();
		// Swaps the middle character for a different one: 'A' becomes 'B' and anything else
		// becomes 'A', so the text always changes; for example, a middle 'Q' turns into 'A'.
		save[save.Length / 2] = save[save.Length / 2] == 'A' ? 'B' : 'A';
		File.WriteAllText(file, new string(save));

		// A fresh start of the program reads the altered file from disk.
		Restart();
		StartGame();

		// The result is a new player, with no money and with energy at its maximum, not the 5000
		// money saved before.
		Assert.Equal(0, PlayerStats.instance.currencyMoney);
		Assert.Equal(PlayerStats.instance.maxEnergy, PlayerStats.instance.currencyEnergy);
	}

	[Fact]
	public void WithoutACloudAccountSignInFailsAndOnlyTheLocalFileIsUsed()
	{
		StartGame();
		// Nullable, so Assert.False below fails both when the callback reported true and when it
		// never ran and left null.
		bool? signedIn = null;
		CloudLogin.Login(result => signedIn = result);
		// Saves the current money unchanged, asking for a cloud copy as well.
		Save(PlayerStats.instance.currencyMoney, true);

		// With GAME_CLOUD_DIR unset, sign-in reports false and no remote storage exists. Only the
		// local file is written, no remote save is logged, and the SaveCloudBefore preference
		// stays off.
		Assert.False(signedIn);
		Assert.Null(StorageUtils.RemoteStorage);
		Assert.True(File.Exists(Path.Combine(dataDir, "sd.dat")));
		Assert.DoesNotContain("[SaveGameManager] Saving remote data...", log);
		Assert.False(PlayerPrefsHelper.GetBool(PlayerPrefsHelper.PrefType.SaveCloudBefore));
	}

	[Fact]
	public void ASaveReachesTheCloudAndAStartOnAFreshDeviceLoadsItFromThere()
	{
		// A fresh, empty cloud folder; GAME_CLOUD_DIR stays set until the finally block clears it.
		string cloud = UseCloud();
		try
		{
			StartGame();
			Assert.True(StorageUtils.IsRemoteStorageAvailable());
			Save(777, true);
			// The cloud copy is checked on disk, by decrypting its file directly rather than
			// asking the game.
			Assert.Equal(777, SavedMoney(Path.Combine(cloud, "sd.dat")));

			// A new, empty data folder acts as another device with no local save. Its start must
			// take the player from the cloud and then write that player to its own local file.
			string otherDevice = NewFolder();
			UseDevice(otherDevice);
			StartGame();

			Assert.Equal(777, PlayerStats.instance.currencyMoney);
			Assert.Equal(777, SavedMoney(Path.Combine(otherDevice, "sd.dat")));
		}
		finally
		{
			// Cleared even when an assertion fails, so the following tests run without a cloud.
			Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", null);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LocalAndCloudSavesOfDifferentDevicesAskThePlayerWhichToKeep(bool keepCloud)
	{
		// Device one saves 111 locally, before any cloud exists.
		StartGame();
		Save(111, false);
		string cloud = UseCloud();
		try
		{
			// Device two signs in to the cloud and saves 222 there, so the cloud and device one
			// now disagree.
			UseDevice(NewFolder());
			StartGame();
			Save(222, true);

			// Back on device one with the cloud set, the start finds both saves and shows the
			// conflict form instead of moving on to the menu.
			UseDevice(dataDir);
			log.Clear();
			SceneManager.LoadScene("Start");
			RunUntil(() => SaveGameManager.instance.uiSaveGameConflict.gameObject.activeSelf);
			UISaveGameConflict conflict = SaveGameManager.instance.uiSaveGameConflict;
			Assert.Equal("111", conflict.textLocalMoney.text);
			Assert.Equal("222", conflict.textRemoteMoney.text);
			Assert.Equal("Level 1", conflict.textLocalLevel.text);
			// A second of waiting shows that the start stays on the form until the player chooses.
			Run(1f);
			Assert.False(InScene("Menu"));
			// The form's Remote or Local button picks a copy. The chosen copy must end up in the
			// game, in the local file and in the cloud; for example, keepCloud true gives 222 in
			// all three.
			Click(conflict.transform, keepCloud ? "Remote" : "Local");
			RunUntil(() => InScene("Menu") && log.Contains(LOCAL_SAVED));

			int kept = keepCloud ? 222 : 111;
			Assert.Equal(kept, PlayerStats.instance.currencyMoney);
			Assert.Equal(kept, SavedMoney(Path.Combine(dataDir, "sd.dat")));
			Assert.Equal(kept, SavedMoney(Path.Combine(cloud, "sd.dat")));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", null);
		}
	}

	[Fact]
	public void ACloudSaveFromANewerAppVersionIsRefusedWithTheUpdatePanel()
	{
		string cloud = UseCloud();
		try
		{
			UseDevice(NewFolder());
			StartGame();
			// Adds 1.1.0 to the saved player's installed versions. The test expects the other
			// device to refuse this save as coming from a newer app.
			PlayerStats.instance.installedVersions.Add("1.1.0");
			Save(222, true);

			UseDevice(dataDir);
			SceneManager.LoadScene("Start");
			// Device one shows the update panel, does not reach the menu and leaves remote storage
			// off.
			RunUntil(() => SaveGameManager.instance.updateGamePanel.gameObject.activeSelf);
			Run(1f);
			Assert.False(InScene("Menu"));
			Assert.False(StorageUtils.IsRemoteStorageAvailable());

			// The Update button is expected to open the store page for this app's identifier and
			// to ask the engine to quit. The cloud copy stays at 222.
			Click(SaveGameManager.instance.updateGamePanel, "Update");
			Assert.Contains("Application.OpenURL: market://details?id=" + Application.identifier, log);
			Assert.True(Engine.QuitRequested);
			Assert.Equal(222, SavedMoney(Path.Combine(cloud, "sd.dat")));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", null);
		}
	}

	// Rules --------------------------------------------------------------------------------------

	[Fact]
	public void ADeviceThatSavedToTheCloudBeforeTakesTheNewerCopyWithoutAsking()
	{
		string cloud = UseCloud();
		try
		{
			// Both devices save to the cloud, so device one has saved there before. It then takes
			// the newer 222 without showing the conflict form.
			StartGame();
			Save(111, true);
			UseDevice(NewFolder());
			StartGame();
			Save(222, true);

			UseDevice(dataDir);
			StartGame();
			Assert.Equal(222, PlayerStats.instance.currencyMoney);

			// A local-only save of 333 followed by a restart is the newest copy. It is loaded and
			// pushed to the cloud, and no conflict is logged.
			Save(333, false);
			Restart();
			StartGame();
			Assert.Equal(333, PlayerStats.instance.currencyMoney);
			Assert.Equal(333, SavedMoney(Path.Combine(cloud, "sd.dat")));
			Assert.DoesNotContain("[SaveGameManager] Local data conflicts with remote data", log);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", null);
		}
	}

	[Fact]
	public void BuildVersionsCompareNumberByNumber()
	{
		// Parts compare as numbers, not as text: 10 is greater than 9, so 1.10.0 is newer than
		// 1.9.0, and 2.0 beats 1.99.99 on its first part.
		Assert.True(new BuildVersion("1.10.0").CompareTo(new BuildVersion("1.9.0")) > 0);
		Assert.True(new BuildVersion("2.0").CompareTo(new BuildVersion("1.99.99")) > 0);
		Assert.True(new BuildVersion("1.0.1").CompareTo(new BuildVersion("1.0.0")) > 0);
		// The app's own version is above 0.9.9.
		Assert.True(new BuildVersion("0.9.9").CompareTo(BuildVersion.GetAppVersion()) < 0);
		// A missing part counts as zero, so 1.0 equals 1.0.0.
		Assert.Equal(0, new BuildVersion("1.0").CompareTo(new BuildVersion("1.0.0")));
		Assert.Equal(0, new BuildVersion("").CompareTo(new BuildVersion("0.0.0")));
	}

	// Helpers ------------------------------------------------------------------------------------

	const string LOCAL_SAVED = "[SaveGameManager] Local data saved";

	/// <summary>Starts the program and waits for the menu and for Startup's save of the loaded player.</summary>
	void StartGame()
	{
		log.Clear();
		SceneManager.LoadScene("Start");
		// Waits for both the Menu scene and the local-save log line, so every test starts from a
		// player already written to disk.
		RunUntil(() => InScene("Menu") && log.Contains(LOCAL_SAVED));
	}

	/// <summary>Saves the player with the given money, to the cloud too when asked, as the game's Save callers do.</summary>
	void Save(int money, bool toCloud)
	{
		log.Clear();
		PlayerStats.instance.currencyMoney = money;
		PlayerStats.instance.Save(toCloud);
		// Waits for a remote save only when remote storage is available; without it, no remote
		// line is logged to wait for.
		bool cloud = toCloud && StorageUtils.IsRemoteStorageAvailable();
		RunUntil(() => log.Contains(LOCAL_SAVED) && (!cloud || log.Contains("[SaveGameManager] Remote data saved")));
	}

	/// <summary>Signs the device in to a new, empty cloud account.</summary>
	static string UseCloud()
	{
		// Each call makes a new folder, so no test sees another test's cloud data.
		string cloud = NewFolder();
		Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", cloud);
		return cloud;
	}

	/// <summary>A new start of the program on the device whose data folder is given.</summary>
	void UseDevice(string folder)
	{
		// The restart after switching GAME_DATA_DIR makes the next start read and write that
		// folder.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", folder);
		Restart();
	}

	static string NewFolder()
	{
		// A unique path under the temp folder's game-tests directory, named by a GUID in N format;
		// only the path is built here.
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	static int SavedMoney(string file)
	{
		// Reads a save file the way the game does: decrypts the text, builds a temporary
		// PlayerStats from it and takes its money.
		return PlayerStats.CreateTempPlayerStats(StringCipher.Decrypt(File.ReadAllText(file))).currencyMoney;
	}
}
