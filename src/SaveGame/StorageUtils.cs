using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;


namespace SaveGame 
{
/// <summary>
/// Static front for the save backends. Local storage always exists. Remote storage exists only
/// after InitRemoteStorage, and most remote calls return false, null or DateTime.Now until then.
/// </summary>
public class StorageUtils 
{
	public const string EDITOR_LOCAL_PATH = "../DataPlayer";
	public const string EXTRAMEMO_FILE = "mem0";
	public const int EXTRAMEMO_SIZE = 2000000; //2MB
	
	public static event Action RemoteStorageChanged;
	
	private static bool _isRemoteStorageInitialized;
	
	private static StorageUtilsImpl remoteStorage;
	public static StorageUtilsImpl RemoteStorage
	{
		get { return remoteStorage; }
	}
	
	private static StorageUtilsImpl localStorage;
	public static StorageUtilsImpl LocalStorage
	{
		get { return localStorage; }
	}
	
	/// <summary>
	/// Reserves a 2,000,000-byte placeholder file so that space can be handed back when a later
	/// write fails. A negative write result means failure, and the partial file is removed.
	/// </summary>
	static StorageUtils()
	{
		localStorage = new StorageUtilsImplLocal();
		_isRemoteStorageInitialized = false;
		// We put an empty file of maximum size that we will really need in case cloud storage limit is hit.
		if (!localStorage.Exists(EXTRAMEMO_FILE))
		{
			int res = localStorage.WriteAllBytes(EXTRAMEMO_FILE, new byte[EXTRAMEMO_SIZE]);
			if (res < 0)
			{
				// Not enough room on the device, delete mem file.
				localStorage.Delete(EXTRAMEMO_FILE);
			}
		}
	}
	
	public static string BuildLocalPath(string file)
	{
		// Files are placed under Application.persistentDataPath.
		return Path.Combine(Application.persistentDataPath, file);
	}
	
	
	#region Local
	
	public static bool ExistsLocal(string filename)
	{
		return localStorage.Exists(filename);
	}
	
	public static void WriteAllBytesLocal(string file, byte[] bytes)
	{
		Debug.Log("[WriteAllBytesLocal]");
		int written = localStorage.WriteAllBytes(file, bytes);
		// On a failed write, the old target and the reserve are deleted and the reserve is
		// rewritten smaller before one retry. A 2,000,000-byte reserve and a 300,000-byte payload
		// leave 1,700,000 bytes. The reserve is never below 1 byte.
		if (written < 0)
		{
			// More room needed, delete the previous file
			localStorage.Delete(file);
			
			// Get the existing extramem
			byte[] existing = localStorage.ReadAllBytes(EXTRAMEMO_FILE);
			// Delete it, we will change its size
			localStorage.Delete(EXTRAMEMO_FILE);
			
			// Calculate the new extramem size
			if (existing.Length > bytes.Length)
			{
				localStorage.WriteAllBytes(EXTRAMEMO_FILE, new byte[existing.Length - bytes.Length]);
			}
			else
			{
				// This is the minimum size. Not sure if we should be more cautious about how close to the max device capacity we are
				localStorage.WriteAllBytes(EXTRAMEMO_FILE, new byte[1]);
			}
			
			localStorage.WriteAllBytes(file, bytes);
		}
	}
	
	public static void WriteAllTextLocal(string file, string text)
	{
		Debug.Log("[WriteAllTextLocal]: " + file);
		int written = localStorage.WriteAllText(file, text);
		if (written < 0)
		{
			// More room needed, delete the previous file
			localStorage.Delete(file);
			
			// Get the existing extramem
			byte[] existing = localStorage.ReadAllBytes(EXTRAMEMO_FILE);
			// Delete it, we will change its size
			localStorage.Delete(EXTRAMEMO_FILE);
			
			// Calculate the new extramem size
			// 2 bytes per character
			long freed = text.Length * 2;
			if (existing.Length > freed)
			{
				localStorage.WriteAllBytes(EXTRAMEMO_FILE, new byte[existing.Length - freed]);
			}
			else
			{
				// This is the minimum size. Not sure if we should be more cautious about how close to the max device capacity we are
				localStorage.WriteAllBytes(EXTRAMEMO_FILE, new byte[1]);
			}
			
			localStorage.WriteAllText(file, text);
		}
	}
	
	public static void WriteXmlLocal(string file, XmlDocument doc)
	{
		Debug.Log("[WriteXmlLocal]");
		int written = localStorage.WriteXml(file, doc);
		if (written < 0)
		{
		}
	}
	
	public static bool DeleteLocal(string file)
	{
		return localStorage.Delete(file);
	}
	
	public static byte[] ReadAllBytesLocal(string file)
	{
		return localStorage.ReadAllBytes(file);
	}
	
	public static string[] ReadAllLinesLocal(string file)
	{
		return localStorage.ReadAllLines(file);
	}
	
	public static string ReadAllTextLocal(string file)
	{
		return localStorage.ReadAllText(file);
	}

#endregion Local	
	
	
#region Remote
	
	public static bool IsRemoteStorageAvailable()
	{
		if (remoteStorage != null)
		{
			return remoteStorage.IsAvailable();
		}
		
		return false;
	}
	
	public static void EnableRemoteStorage(bool useRemote)
	{
		if (remoteStorage != null)
			remoteStorage.EnableRemoteStorage(useRemote);
	}
	
	public static bool ExistsRemote(string filename)
	{
		if (remoteStorage != null)
		{
			return remoteStorage.Exists(filename);
		}
		
		return false;
	}

	public static void WriteAllBytesRemote(string file, byte[] bytes)
	{
		Debug.Log("[WriteAllBytesRemote] " + file);
		if (remoteStorage != null)
		{
			Debug.Log("[WriteAllBytesRemote] writing remote data");
			int written = remoteStorage.WriteAllBytes(file, bytes);
			// A failed remote write rewrites the local reserve, at least 1 byte, and retries once.
			if (written < 0)
			{
				
				// Get the existing extramem
				byte[] existing = localStorage.ReadAllBytes(EXTRAMEMO_FILE);
				// Delete it, we will change its size
				localStorage.Delete(EXTRAMEMO_FILE);
			
				// Calculate the new extramem size
				if (existing.Length > bytes.Length)
				{
					localStorage.WriteAllBytes(EXTRAMEMO_FILE, new byte[existing.Length - bytes.Length]);
				}
				else
				{
					// This is the minimum size. Not sure if we should be more cautious about how close to the max device capacity we are
					localStorage.WriteAllBytes(EXTRAMEMO_FILE, new byte[1]);
				}
			
				remoteStorage.WriteAllBytes(file, bytes);
			}
		}
		else
		{
			Debug.Log("[WriteAllBytesRemote] no remote data");
		}
	}
	
	public static void WriteAllTextRemote(string file, string text)
	{
		if (remoteStorage != null)
		{
			int written = remoteStorage.WriteAllText(file, text);
			if (written < 0)
			{
				// Get the existing extramem
				byte[] existing = localStorage.ReadAllBytes(EXTRAMEMO_FILE);
				// Delete it, we will change its size
				localStorage.Delete(EXTRAMEMO_FILE);
			
				// Calculate the new extramem size
				// 16 bytes per character
				long freed = text.Length * 16;
				if (existing.Length > freed)
				{
					localStorage.WriteAllBytes(EXTRAMEMO_FILE, new byte[existing.Length - freed]);
				}
				else
				{
					// This is the minimum size. Not sure if we should be more cautious about how close to the max device capacity we are
					localStorage.WriteAllBytes(EXTRAMEMO_FILE, new byte[1]);
				}
			
				remoteStorage.WriteAllText(file, text);
			}
		}
	}
	
	public static void WriteXmlRemote(string file, XmlDocument doc)
	{
		if (remoteStorage != null)
		{
			int written = remoteStorage.WriteXml(file, doc);
			if (written < 0)
			{
			}
		}
	}
	
	public static bool DeleteRemote(string file)
	{
		if (remoteStorage != null)
		{
			return remoteStorage.Delete(file);
		}
		
		return false;
	}
	
	public static byte[] ReadAllBytesRemote(string file)
	{
		return remoteStorage.ReadAllBytes(file);
	}
	
	public static string[] ReadAllLinesRemote(string file)
	{
		return remoteStorage.ReadAllLines(file);
	}
	
	public static string ReadAllTextRemote(string file)
	{
		return remoteStorage.ReadAllText(file);
	}
	
	/// <summary>
	/// Runs only once. Later calls keep the existing Android backend.
	/// </summary>
	public static void InitRemoteStorage()
	{
		if (_isRemoteStorageInitialized == false)
		{
			Debug.Log("[StorageUtils] Initializing remote storage");

			remoteStorage = new StorageUtilsImplAndroid();
			remoteStorage.Init();
			_isRemoteStorageInitialized = true;
		}
	}
	
	public static bool IsRemoteStorageInitialized()
	{
		// Reports true when no remote backend exists.
		if (remoteStorage != null)
			return remoteStorage.IsInitialized();
	
		return true;
	}
	
	public static void SynchronizeRemoteData(Action<SynchronizationState> callback)
	{
		if (remoteStorage != null)
			remoteStorage.Synchronize(callback);
		else
			callback(SynchronizationState.FAILED);
	}
	
	/// <summary>
	/// Always returns something callers can iterate. Without a backend it is a one-step iterator
	/// that yields FAILED.
	/// </summary>
	public static Func<string, IEnumerator<SynchronizationState>> SynchronizeFileCoroutine
	{
		get
		{
			if(remoteStorage != null)
				return remoteStorage.SynchronizeFile;
			else
				return syncFileFailFunc;
		}
	}

	public static void SynchronizeFile(string file, Action<SynchronizationState> callback)
	{
		if(remoteStorage != null)
			remoteStorage.SynchronizeFile(file, callback);
		else
			callback(SynchronizationState.FAILED);
	}
	
	public static Func<IEnumerator<SynchronizationState>> GetRemoteDataSynchronizationCoroutine
	{
		get
		{
			if(remoteStorage != null)
				return remoteStorage.Synchronize;
			else
				return syncFailFunc;
		}
	}
	
	private static IEnumerator<SynchronizationState> syncFailFunc() { yield return SynchronizationState.FAILED; }
	
	private static IEnumerator<SynchronizationState> syncFileFailFunc(string filename) { yield return SynchronizationState.FAILED; }
	
	public static string GetLocalFileOwner(string file)
	{
		return localStorage.GetFileOwner(file);
	}
	
	public static string GetRemoteFileOwner(string file)
	{
		if (remoteStorage != null)
			return remoteStorage.GetFileOwner(file);
		return null;
	}
	
	public static DateTime GetLocalFileDate(string file)
	{
		return localStorage.GetFileDate(file);
	}
	
	public static DateTime GetRemoteFileDate(string file)
	{
		if (remoteStorage != null)
			return remoteStorage.GetFileDate(file);
		// Without a backend the current time is returned, so the value reads as freshly written.
		return DateTime.Now;
	}
	
	public static bool OverwriteLocalFile(string file)
	{
		if (remoteStorage != null)
		{
			Debug.Log("[OverwriteLocalFile]");
			// Copies the remote file over the local one. Returns false without a backend.
			return remoteStorage.OverwriteFile(localStorage, file, file);
		}
		
		return false;
	}
	
	#endregion Remote
	
	private static void OnRemoteStorageChanged()
	{
		// The event is null while nothing is subscribed.
		if (RemoteStorageChanged != null)
			RemoteStorageChanged();
	}
}
}
