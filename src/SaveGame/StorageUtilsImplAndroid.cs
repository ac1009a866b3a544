// Stand-in for the device's cloud saved-games service: remote copies live in the folder named by GAME_CLOUD_DIR; without it the cloud is unavailable (not signed in).
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;


namespace SaveGame
{
/// <summary>
/// The cloud copy of the saves. Each file keeps its owner beside it ("file.owner") and its date as
/// the file's write time. Available after Init while enabled and GAME_CLOUD_DIR is set.
/// </summary>
public class StorageUtilsImplAndroid : StorageUtilsImpl
{
	public const string CLOUD_DIR_VARIABLE = "GAME_CLOUD_DIR";
	private const string OWNER_SUFFIX = ".owner";

	private string _folder;
	private bool _isInitialized = false;
	private bool _isEnabled = true;

	/// <summary>
	/// The cloud folder, or null when GAME_CLOUD_DIR is not set (no signed-in account).
	/// </summary>
	public static string GetCloudFolder()
	{
		string folder = Environment.GetEnvironmentVariable(CLOUD_DIR_VARIABLE);
		return string.IsNullOrEmpty(folder) ? null : folder;
	}

	public override void Init()
	{
		_folder = GetCloudFolder();
		if (_folder != null)
		{
			try
			{
				Directory.CreateDirectory(_folder);
				Debug.Log("[StorageUtilsImplAndroid] Cloud saves in " + _folder);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				Debug.Log("[StorageUtilsImplAndroid] Cloud folder unusable: " + e.Message);
				_folder = null;
			}
		}
		else
		{
			Debug.Log("[StorageUtilsImplAndroid] No cloud account (" + CLOUD_DIR_VARIABLE + " not set): cloud saves unavailable");
		}
		_isInitialized = true;
	}

	public override bool IsAvailable()
	{
		return _isInitialized && _isEnabled && _folder != null;
	}

	public override bool IsInitialized()
	{
		return _isInitialized;
	}

	public override void EnableRemoteStorage(bool useRemote)
	{
		_isEnabled = useRemote;
	}

	/// <summary>
	/// The owner written beside the file, null when the file or its owner is missing.
	/// </summary>
	public override string GetFileOwner(string file)
	{
		string path = BuildPath(file + OWNER_SUFFIX);
		if (path == null || !File.Exists(path))
			return null;
		return File.ReadAllText(path);
	}

	public override IEnumerator<SynchronizationState> Synchronize()
	{
		yield return SynchronizationState.SYNCHRONIZING;
		yield return IsAvailable() && Directory.Exists(_folder) ? SynchronizationState.SYNCHRONIZED : SynchronizationState.FAILED;
	}

	public override IEnumerator<SynchronizationState> SynchronizeFile(string file)
	{
		return Synchronize();
	}

	public override bool Delete(string file)
	{
		string ownerPath = BuildPath(file + OWNER_SUFFIX);
		if (ownerPath != null && File.Exists(ownerPath))
			File.Delete(ownerPath);
		return base.Delete(file);
	}

	protected override string BuildPath(string file)
	{
		return IsAvailable() ? Path.Combine(_folder, file) : null;
	}

	protected override void OnWritten(string file)
	{
		File.WriteAllText(BuildPath(file + OWNER_SUFFIX), StorageUtilsImplLocal.OWNER);
	}
}
}
