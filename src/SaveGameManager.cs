/*
 * Keeps one persistent game object that encrypts and writes the save string to local and remote
 * storage, reads both copies back and decides which one to load. Loading reads the local file,
 * synchronizes and reads the remote file within a time limit, rejects a remote save made by a
 * newer build, then picks a copy by owner, date and a flag recording an earlier successful cloud
 * save, or asks the player through the conflict panel. The chosen copy is decrypted, handed to the
 * caller and written back to the other side. Remote writes finish asynchronously: SaveCoroutine
 * waits on flags that RemoteFileWritten sets from the storage's FileWritten event. Pausing and
 * resuming also reschedule a crate notification and detect a new session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;

using SaveGame;


public class SaveGameManager : MonoBehaviour
{
	
	/// <summary>
	/// Set by the first Awake; any later copy destroys its own game object, and OnDestroy clears
	/// this only when the registered instance is the one going away.
	/// </summary>
	public static SaveGameManager	instance				= null;
	
	
	public UISaveGameSync			uiSaveGameSync;
	public UISaveGameConflict		uiSaveGameConflict;
	public UIPrompt					uiPrompt;
	public Transform				updateGamePanel;
	public DebugLogger				debugLogger;
	public bool						editorShowErrorOnSync	= false;
	public float					editorSyncLoadDuration	= 0;
	public float					editorSyncSaveDuration	= 1;
	
	public PlayerStats				playerStats;
	
	/// <summary>
	/// Both session flags are only cleared on resume after a long absence; isFirstSession is also
	/// raised by LoadCoroutine when nothing could be loaded.
	/// </summary>
	public static bool				isJustPaidSession    	= false;
	public static bool				isFirstSession			= false;
	public static bool				isTutorialActive		= false;
	
	/// <summary>
	/// The same name is used for the local file and the remote file.
	/// </summary>
	private string					_fileName				= "sd.dat";
	
	/// <summary>
	/// Polled by LoadCoroutine while the conflict panel is shown; the UserSelected callbacks set
	/// the resolution and then this flag.
	/// </summary>
	private bool					_isConflictResolved		= false;
	private SaveGameConflictResolution _conflictResolution;
	
	/// <summary>
	/// Seconds, summed from Time.deltaTime each frame, so the limit advances only as frames run and
	/// follows Time.timeScale.
	/// </summary>
	private const float 			REMOTE_TIME_OUT			= 10.0f;
	/// <summary>
	/// Reset before each remote write and set by RemoteFileWritten; the success flag is only read
	/// once the finished flag is true.
	/// </summary>
	private bool					_remoteFileWrittenFinished = false;
	private bool					_remoteFileWrittenSuccess = false;
	
	/// <summary>
	/// Static, so every save shares one worker; a save that starts while another is still
	/// encrypting aborts the earlier job.
	/// </summary>
	private static EncryptThread	_encryptThread			= new EncryptThread();
	
	
	/// <summary>
	/// Holds DateTime's default until the first pause, so a resume before any pause counts as a new
	/// session.
	/// </summary>
	public static DateTime			sessionLastDate			= new DateTime();
	
	#region Unity

	void Awake()
	{
		//Make sure only one copy of SaveGameManager exists
		if (instance == null)
		{
			instance = this;
			playerStats = PlayerStats.instance;
		}
		else if (instance != this)
			Destroy(gameObject);
		
		//Do not destory this when switching levels
		DontDestroyOnLoad(gameObject);
	}
	
	void OnEnable()
	{
		uiSaveGameSync.gameObject.SetActive(false);
		uiSaveGameConflict.gameObject.SetActive(false);
		
		// Remote storage only exists after InitRemoteStorage, which subscribes to FileWritten
		// itself once storage is available.
		if (StorageUtils.RemoteStorage != null)
		{
			StorageUtils.RemoteStorage.FileWritten += RemoteFileWritten;
		}
		
		// Cancel previously scheduled notifications
		NotificationManager.CancelAllNotifications();
	}
	
	void OnDisable()
	{
		if (StorageUtils.RemoteStorage != null)
		{
			StorageUtils.RemoteStorage.FileWritten -= RemoteFileWritten;
		}
	}

	void OnApplicationPause(bool pauseStatus) 
	{
		// Notification and session handling are skipped until the player stats have been loaded.
		if (!PlayerStats.instance.isInitialized)
			return;
		
		if (pauseStatus)
		{
			NotificationManager.CancelAllNotifications();
			
			if (PlayerPrefsHelper.GetBool(PlayerPrefsHelper.PrefType.Notifications))
			{
				// Finds the longest remaining cooldown among unlocked crates; with cooldowns of 10
				// and 45 minutes, one notification is scheduled 45 minutes ahead, when every crate
				// is free again. With no unlocked crates or no cooldowns left, nothing is
				// scheduled.
				List<CrateData> crates = InventoryData.instance.crates;
				TimeSpan biggestCrateLeftTime = TimeSpan.FromSeconds(0);
				for (int i=0; i < crates.Count; ++i)
				{
					CrateData crateData = crates[i];
					if (!crateData.IsUnlocked())
						continue;
					
					TimeSpan cooldown = crateData.GetRemainingTimeForNextFreeCrate();
					if (cooldown.TotalSeconds > biggestCrateLeftTime.TotalSeconds)
						biggestCrateLeftTime = cooldown;
				}
				
				if (biggestCrateLeftTime.TotalSeconds > 0)
				{
					DateTime notificationTime = DateTime.Now.Add(biggestCrateLeftTime);
		            NotificationManager.ScheduleNotification(SmartLocalization.LanguageManager.Instance.GetTextValue("NotificationFreeCrate"), notificationTime);
				}
			}
			
			sessionLastDate = DateTime.Now;
		}
		else
		{
			NotificationManager.CancelAllNotifications();
			
			// An absence of at least 1800 seconds starts a new session: after 20 minutes both
			// flags keep their values, after 40 minutes both become false. The &= can only clear
			// them, never set them.
			bool newSession = (DateTime.Now - sessionLastDate).TotalSeconds >= 30*60;
			isJustPaidSession &= !newSession;
			isFirstSession	  &= !newSession;
		}		
	}
	
	void OnDestroy()
	{
		// Clear the instance if it has been destroyed
		if (instance == this)
		{
			instance = null;
		}
	}
	
	#endregion Unity
	
	#region Remote Storage
	
	public void DisableRemoteStorage()
	{
		StorageUtils.EnableRemoteStorage(false);
	}
	
	public IEnumerator InitRemoteStorage()
	{
		Debug.Log("[SaveGameManager] Initialazing remote storage...");
		
		// Initialized remote storage
		
		float timeout = REMOTE_TIME_OUT; 
		
		StorageUtils.InitRemoteStorage();
		
		// Polls availability once per frame, spending the 10 second budget; the same timeout
		// variable is passed on to the synchronization step, so both phases share it. If storage
		// became available after 3 seconds, synchronization gets about 7.
		while (!StorageUtils.IsRemoteStorageAvailable())
		{
			if (timeout <= 0)
				break;
			timeout -= Time.deltaTime;
			
			yield return null;
		}
		
		yield return new WaitForSeconds(1);
		
		if (timeout <= 0 )
		{
			Debug.Log("[SaveGameManager] Remote storage timeout connection");
			
			StorageUtils.EnableRemoteStorage(false);
			// Remote storage is switched off first, then the coroutine waits until the player
			// closes the prompt.
			yield return StartCoroutine(ShowPromptCoroutine(LanguageManager.Instance.GetTextValue("SaveGameError"), LanguageManager.Instance.GetTextValue("SaveGameRemoteTimeout")));
		}
		
		if (StorageUtils.IsRemoteStorageAvailable())
		{
			Debug.Log("[SaveGameManager] Remote storage available");
			// Subscribes here because remote storage may not have existed when OnEnable ran.
			StorageUtils.RemoteStorage.FileWritten += RemoteFileWritten;
			
			var sync = new CoroutineWrapper<SynchronizationState>(StorageUtils.GetRemoteDataSynchronizationCoroutine.Invoke());
			
			TimedYieldIntruction timed = new TimedYieldIntruction(sync.Iterator, timeout);
			
			while (timed.keepWaiting)
			{
				yield return null;
			}
			// A synchronization that runs past the remaining time also disables remote storage and
			// shows the timeout prompt.
			if (timed.Timeout)
			{
				Debug.Log("[SaveGameManager] Remote storage timeout synchronization");
				
				StorageUtils.EnableRemoteStorage(false);
				yield return StartCoroutine(ShowPromptCoroutine(LanguageManager.Instance.GetTextValue("SaveGameError"), LanguageManager.Instance.GetTextValue("SaveGameRemoteTimeout")));
			}
		}
		else
			Debug.Log("[SaveGameManager] Remote storage NOT available");
	}
	
	#endregion Remote Storage
	
	#region Prompt
	
	public IEnumerator ShowPromptCoroutine(string headerText, string headerDescription)
	{
		uiPrompt.textHeader.text = headerText;
		uiPrompt.textDescription.text = headerDescription;
		// Yields one frame after pushing the form, then waits until the prompt object is no longer
		// active in the hierarchy.
		uiPrompt.PushForm();
		yield return null;
		
		while (uiPrompt.gameObject.activeInHierarchy)
			yield return null;
	}
	
	#endregion
	
	#region Save
	
	public void Save(string clearString, bool saveLocal, bool saveRemote)
	{
		StartCoroutine(SaveCoroutine(clearString, saveLocal, saveRemote));
	}
	
	private IEnumerator SaveCoroutine(string clearString, bool saveLocal, bool saveRemote)
	{
		Debug.Log("[SaveGameManager] Start saving data (local:" + saveLocal + ") (remote:" + saveRemote + ")");
		
		// Nothing happens when neither target is requested or the clear string is empty.
		if (saveLocal == false && saveRemote == false)
			yield break;
		
		if (clearString.Length == 0)
		{
			Debug.Log("[SaveGameManager] Can't save empty data");
			yield break;
		}
		
		// Encrypt data in separated thread
		if (_encryptThread.IsRunning())
		{
			_encryptThread.Abort();
		}
					
		// Encrypt clears encryptedString before starting the worker, so an empty value means the
		// result is not ready; the loop below waits on that after WaitFor returns.
		_encryptThread.Encrypt(clearString);
		yield return StartCoroutine(_encryptThread.WaitFor());
		while (_encryptThread.encryptedString.Length == 0)
		{
			yield return null;
		}
		
		string encryptedString = _encryptThread.encryptedString;
		if (encryptedString.Length == 0)
		{
			Debug.Log("[SaveGameManager] Can't save encrypted empty data");
			yield break;
		}
		
		if (saveLocal)
		{
			// If the local write fails, StorageUtils shrinks its reserve file by the text size and
			// retries once.
			StorageUtils.WriteAllTextLocal(_fileName, encryptedString);
			Debug.Log("[SaveGameManager] Local data saved");
		}
		
		if (saveRemote && StorageUtils.IsRemoteStorageAvailable())
		{
			uiSaveGameSync.gameObject.SetActive(true);
			
			float elapsed	 	= 0.0f;
			// Cleared before the write so that a FileWritten event from an earlier save is not
			// taken as this one finishing.
			_remoteFileWrittenFinished = false;
			
			Debug.Log("[SaveGameManager] Saving remote data...");
			
			StorageUtils.WriteAllTextRemote(_fileName, encryptedString);
			
			// Waits for RemoteFileWritten or for 10 seconds; a timeout is reported the same way as
			// a failed write.
			while (!_remoteFileWrittenFinished)
			{
				elapsed	+= Time.deltaTime;
				if (elapsed >= REMOTE_TIME_OUT)
					break;

				yield return null;
			}
			
			if (_remoteFileWrittenFinished && _remoteFileWrittenSuccess)
			{
				Debug.Log("[SaveGameManager] Remote data saved");
				
				uiSaveGameSync.ShowOkAndHide();
				// This flag later lets LoadCoroutine choose between matching local and remote
				// copies by date instead of asking the player.
				PlayerPrefsHelper.SetBool(PlayerPrefsHelper.PrefType.SaveCloudBefore, true);
			}
			else
			{
				Debug.Log("[SaveGameManager] Error in saving remote data");
				
				uiSaveGameSync.ShowErrorAndHide();
			}
		}
		
		yield return null;
	}
	
	#endregion Save
	
	#region Load
	
	public void Load(Action<string> callback)
	{
		StartCoroutine(LoadCoroutine(callback));
	}
	
	public IEnumerator LoadCoroutine(Action<string> callback)
	{
		SaveFile localSave = new SaveFile();
		SaveFile remoteSave = new SaveFile();
		
		if (StorageUtils.ExistsLocal(_fileName))
		{
			localSave.data 	 = StorageUtils.ReadAllTextLocal(_fileName);
			localSave.owner  = StorageUtils.GetLocalFileOwner(_fileName);
			localSave.date   = StorageUtils.GetLocalFileDate(_fileName);
			// A copy is valid only when its text is non-empty; a missing file leaves valid false.
			localSave.valid  = (localSave.data != null && localSave.data.Length > 0);
		}
		
		if (StorageUtils.RemoteStorage != null && StorageUtils.IsRemoteStorageAvailable())
		{
			uiSaveGameSync.gameObject.SetActive(true);
			float elapsed = 0.0f;
			
			// Retries each frame for up to 10 seconds; once storage is available, this file is
			// synchronized and read, and the loop ends whether or not the remote file exists.
			while (true)
			{
				if (StorageUtils.IsRemoteStorageAvailable())
				{
					yield return StartCoroutine(StorageUtils.SynchronizeFileCoroutine.Invoke(_fileName));
					
					if (StorageUtils.ExistsRemote(_fileName))
					{
						remoteSave.data 	 = StorageUtils.ReadAllTextRemote(_fileName);
						remoteSave.owner  = StorageUtils.GetRemoteFileOwner (_fileName);
						remoteSave.date   = StorageUtils.GetRemoteFileDate (_fileName);
						remoteSave.valid  = (remoteSave.data != null && remoteSave.data.Length > 0);
						
						uiSaveGameSync.ShowOkAndHide();
					}
					else
					{
						Debug.Log("[SaveGameManager] Remote data not exists");
						uiSaveGameSync.gameObject.SetActive(false);
					}
					
					break;
				}
				
				elapsed += Time.deltaTime;
				if (elapsed >= REMOTE_TIME_OUT)
				{
					uiSaveGameSync.ShowErrorAndHide();
					break;
				}
				
				yield return null;
			}
		}
		
		PlayerStats remoteStats = null;
		// Check if remote save game version is not outdated
		if(remoteSave.valid)
		{
			// remoteStats is built here and reused by the conflict branch below, which only runs
			// while the remote copy is still valid.
			string remoteClearResult = StringCipher.Decrypt(remoteSave.data); 
			remoteStats = PlayerStats.CreateTempPlayerStats(remoteClearResult);
			BuildVersion remoteVersion = new BuildVersion("0.0.0");
			// Keeps the highest of all versions recorded in the remote save, starting from 0.0.0.
			for(int i = 0; i < remoteStats.installedVersions.Count; ++i)
			{
				string version = remoteStats.installedVersions[i];
				BuildVersion buildVersion = new BuildVersion(version);
				if(buildVersion.CompareTo(remoteVersion) > 0)
				{
					remoteVersion = buildVersion;
				}
			}
			BuildVersion currentVersion = BuildVersion.GetAppVersion();
			// A remote save made by a newer build than the running one is dropped, remote storage
			// is disabled, and the update panel blocks until it is hidden.
			if (remoteVersion.CompareTo(currentVersion) > 0)
			{
				// If remote save game has been made on a higher build version than the current one, refuse to sync
				StorageUtils.RemoteStorage.EnableRemoteStorage(false);
				remoteSave.valid = false;
				Debug.Log("[SaveGameManager] Game version mismatch. Current: " + currentVersion.ToString() + " / Remote: " + remoteVersion.ToString());
				
				updateGamePanel.gameObject.SetActive(true);
				while(updateGamePanel.gameObject.activeInHierarchy)
				{
					yield return null;
				}
			}
		}
		     
		bool savedCloudBefore = PlayerPrefsHelper.GetBool(PlayerPrefsHelper.PrefType.SaveCloudBefore);
		
		Debug.Log("[SaveGameManager] Loaded local data: " + localSave.ToString());
		Debug.Log("[SaveGameManager] Loaded remote data: " + remoteSave.ToString());
		Debug.Log("[SaveGameManager] Did save remote data before: " + savedCloudBefore);
		
		string encryptedResult = string.Empty;
		
		if (localSave.valid && remoteSave.valid)
		{
			// Automatic choice needs an earlier successful cloud save and the same owner on both
			// copies; on equal dates the local copy wins. The other copy is marked invalid so the
			// write-back below runs in one direction only.
			if (savedCloudBefore == true && localSave.owner.Equals(remoteSave.owner))
			{
				if (localSave.date.CompareTo(remoteSave.date) >= 0)
				{
					Debug.Log("[SaveGameManager] Local data is newer");
					
					encryptedResult = localSave.data;
					remoteSave.valid = false;
				}
				else
				{
					Debug.Log("[SaveGameManager] Remote data is newer");
					
					encryptedResult = remoteSave.data;
					localSave.valid = false;
				}
			}
			else
			{
				Debug.Log("[SaveGameManager] Local data conflicts with remote data");
				
				// Get last stage completed on local
				string localClearResult = StringCipher.Decrypt(localSave.data); 
				PlayerStats localStats = PlayerStats.CreateTempPlayerStats(localClearResult);
				// Each side is summarized by its next campaign stage to complete, or by its last
				// completed stage when none is left.
				StageData localStage = localStats.GetNextStageCampaignToComplete();
				if( localStage == null)
					localStage = localStats.GetLastCompletedStageCampaign();
				
				// Get last stage completed on remote
				StageData remoteStage = remoteStats.GetNextStageCampaignToComplete();
				if( remoteStage == null)
					remoteStage = remoteStats.GetLastCompletedStageCampaign();
				
				uiSaveGameConflict.SetData(localStage, localStats.level, localStats.currencyMoney, localStats.currencyGold, remoteStage, remoteStats.level, remoteStats.currencyMoney, remoteStats.currencyGold);
				uiSaveGameConflict.gameObject.SetActive(true);
				_isConflictResolved = false;
				
				// Blocks until UserSelectedLoadFromLocal or UserSelectedLoadFromRemote runs; both
				// copies stay valid after this branch.
				while (_isConflictResolved == false)
					yield return null;
				
				if (_conflictResolution == SaveGameConflictResolution.LoadFromLocal)
					encryptedResult = localSave.data;
				else
					encryptedResult = remoteSave.data;
			}
		}
		else if (localSave.valid)
		{
			Debug.Log("[SaveGameManager] Only local data is valid");
			
			encryptedResult = localSave.data;
		}
		else if (remoteSave.valid)
		{
			Debug.Log("[SaveGameManager] Only remote data is valid");
			
			encryptedResult = remoteSave.data;
		}
		else
		{
			Debug.Log("[SaveGameManager] No data is available");
			
			// With no copy at all, the cloud-save flag is cleared, so the next load cannot resolve
			// a mismatch by date until a cloud save succeeds again.
			PlayerPrefsHelper.SetBool(PlayerPrefsHelper.PrefType.SaveCloudBefore, false);
		}
		
		// An empty result marks a first session; the |= never clears a flag already set.
		isFirstSession |= (encryptedResult.Length == 0);
		
		string clearResult = string.Empty;
		if (encryptedResult != null && encryptedResult.Length > 0)
		{
			clearResult = StringCipher.Decrypt(encryptedResult);	
			if (clearResult.Length > 0)
			{
				// Sync when multiple version or when no local save but remote available
				if (localSave.valid)
				{
					bool canSaveToRemote = StorageUtils.RemoteStorage != null && StorageUtils.IsRemoteStorageAvailable();
					if (canSaveToRemote)
					{
						Debug.Log("[SaveGameManager] Syncing local -> remote");
						yield return StartCoroutine(SaveCoroutine(clearResult, false, true));
					}
				}
				else if (remoteSave.valid)
				{
					Debug.Log("[SaveGameManager] Syncing local -> remote");
					yield return StartCoroutine(SaveCoroutine(clearResult, true, false));
				}
			}
		}
		
		// The callback receives the decrypted text, or an empty string when nothing was loaded.
		if (callback != null)
			callback(clearResult);
		
		yield return null;
	}
	
	#endregion Load
	
	#region Delete
	
	public void Delete()
	{
		StorageUtils.DeleteLocal(_fileName);
		// The remote copy is deleted only when remote storage is currently available.
		if (StorageUtils.IsRemoteStorageAvailable())
		{
			StorageUtils.DeleteRemote(_fileName);
		}
	}
	
	#endregion Delete
	
	#region Conflict Callbacks
	
	public void UserSelectedLoadFromLocal()
	{
		_conflictResolution = SaveGameConflictResolution.LoadFromLocal;
		_isConflictResolved = true;
	}
	
	public void UserSelectedLoadFromRemote()
	{
		_conflictResolution = SaveGameConflictResolution.LoadFromRemote;
		_isConflictResolved = true;
	}
	
	/// <summary>
	/// Opens a URL built from the application identifier, then quits the application.
	/// </summary>
	public void OnUpdateGameButtonClicked()
	{
		Application.OpenURL("market://details?id=" + Application.identifier);
		Application.Quit();
	}
	
	#endregion Conflict Callbacks
	
	#region SaveGame Callbacks
	
	/// <summary>
	/// Records completion for SaveCoroutine's wait loop; it is attached to the remote storage's
	/// FileWritten event in OnEnable and InitRemoteStorage.
	/// </summary>
	private void RemoteFileWritten(string filename, bool success)
    {
		Debug.Log("[SaveGameManager] Remote file " + filename + " written with " + success);
		
		_remoteFileWrittenFinished = true;
		_remoteFileWrittenSuccess = success;
    }
	
	#endregion SaveGame Callbacks
	
	#region ThreadJob Encrypt
	
	/// <summary>
	/// Runs StringCipher.Encrypt on a ThreadedJob worker; callers read encryptedString, which stays
	/// empty until the worker has stored its result.
	/// </summary>
	public class EncryptThread : ThreadedJob
	{
		private string _clearString;
		private string _encryptedString = string.Empty;
		
		public EncryptThread()
		{
		}
		
		public string encryptedString
		{
			get { return _encryptedString; }
		}
		
		public void Encrypt(string clearString)
		{
			_clearString = clearString;
			_encryptedString = string.Empty;
			
			Start();
		}
		
		/// <summary>
		/// Runs on the worker thread, so it only touches the two string fields set in Encrypt.
		/// </summary>
		protected override void ThreadFunction()
		{
			_encryptedString = StringCipher.Encrypt(_clearString);
		}
		
		protected override void OnFinished()
		{
		}
	}
	
	#endregion ThreadJob Encrypt
	
	/// <summary>
	/// One copy of the save as read by LoadCoroutine: encrypted text, owner and date, with valid
	/// false until non-empty data is read.
	/// </summary>
	private class SaveFile
	{
		public bool		valid;
		public DateTime	date;
		public string 	data = string.Empty;
		public string	owner = string.Empty;
		
		public SaveFile()
		{
		}

		public override string ToString()
		{
			return date.ToString() + " - " + owner +	" - Valid(" + valid + ")";
		}
	}
	
	private enum SaveGameConflictResolution
	{
		LoadFromLocal,
		LoadFromRemote
	}
}
