using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;


namespace SaveGame
{
/// <summary>
/// A save storage that StorageUtils drives: named files in one folder, with owner, date and
/// synchronization. Writes return 0, or -1 on failure, and raise FileWritten.
/// </summary>
public abstract class StorageUtilsImpl
{
	public event Action<string, bool> FileWritten;

	public abstract void Init();
	public abstract bool IsAvailable();
	public abstract bool IsInitialized();
	public abstract void EnableRemoteStorage(bool useRemote);
	public abstract string GetFileOwner(string file);
	public abstract IEnumerator<SynchronizationState> Synchronize();
	public abstract IEnumerator<SynchronizationState> SynchronizeFile(string file);

	/// <summary>
	/// Full path of the file in this storage, or null while the storage is unavailable.
	/// </summary>
	protected abstract string BuildPath(string file);

	/// <summary>
	/// Called after the file is written; may throw as a write does.
	/// </summary>
	protected virtual void OnWritten(string file)
	{
	}

	public bool Exists(string file)
	{
		string path = BuildPath(file);
		return path != null && File.Exists(path);
	}

	public virtual bool Delete(string file)
	{
		if (!Exists(file))
			return false;

		try
		{
			File.Delete(BuildPath(file));
			return true;
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
		{
			Debug.Log("[StorageUtilsImpl] Can't delete " + file + ": " + e.Message);
			return false;
		}
	}

	public int WriteAllBytes(string file, byte[] bytes)
	{
		return Write(file, path => File.WriteAllBytes(path, bytes));
	}

	public int WriteAllText(string file, string text)
	{
		return Write(file, path => File.WriteAllText(path, text));
	}

	public int WriteXml(string file, XmlDocument doc)
	{
		return Write(file, path => doc.Save(path));
	}

	/// <summary>
	/// The file's bytes; empty when it does not exist or can't be read.
	/// </summary>
	public byte[] ReadAllBytes(string file)
	{
		return Read(file, File.ReadAllBytes, new byte[0]);
	}

	public string[] ReadAllLines(string file)
	{
		return Read(file, File.ReadAllLines, new string[0]);
	}

	/// <summary>
	/// The file's text; null when it does not exist or can't be read.
	/// </summary>
	public string ReadAllText(string file)
	{
		return Read(file, File.ReadAllText, null);
	}

	public DateTime GetFileDate(string file)
	{
		return Exists(file) ? File.GetLastWriteTime(BuildPath(file)) : DateTime.MinValue;
	}

	public void Synchronize(Action<SynchronizationState> callback)
	{
		callback(RunToEnd(Synchronize()));
	}

	public void SynchronizeFile(string file, Action<SynchronizationState> callback)
	{
		callback(RunToEnd(SynchronizeFile(file)));
	}

	/// <summary>
	/// Copies this storage's file over the target's file. False when the file is missing here or
	/// the write fails.
	/// </summary>
	public bool OverwriteFile(StorageUtilsImpl target, string file, string targetFile)
	{
		if (!Exists(file))
			return false;

		return target.WriteAllBytes(targetFile, ReadAllBytes(file)) >= 0;
	}

	private int Write(string file, Action<string> write)
	{
		string path = BuildPath(file);
		bool success = false;
		if (path != null)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				write(path);
				OnWritten(file);
				success = true;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException)
			{
				Debug.Log("[StorageUtilsImpl] Can't write " + file + ": " + e.Message);
			}
		}

		if (FileWritten != null)
			FileWritten(file, success);
		return success ? 0 : -1;
	}

	private T Read<T>(string file, Func<string, T> read, T missing)
	{
		if (!Exists(file))
			return missing;

		try
		{
			return read(BuildPath(file));
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
		{
			Debug.Log("[StorageUtilsImpl] Can't read " + file + ": " + e.Message);
			return missing;
		}
	}

	private static SynchronizationState RunToEnd(IEnumerator<SynchronizationState> sync)
	{
		SynchronizationState state = SynchronizationState.FAILED;
		while (sync.MoveNext())
			state = sync.Current;
		return state;
	}
}
}
