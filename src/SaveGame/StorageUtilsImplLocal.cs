using System.Collections.Generic;


namespace SaveGame
{
/// <summary>
/// The device's own storage: files under Application.persistentDataPath. Always available; every
/// file is owned by this device's player.
/// </summary>
public class StorageUtilsImplLocal : StorageUtilsImpl
{
	public const string OWNER = "local";

	public override void Init()
	{
	}

	public override bool IsAvailable()
	{
		return true;
	}

	public override bool IsInitialized()
	{
		return true;
	}

	public override void EnableRemoteStorage(bool useRemote)
	{
	}

	public override string GetFileOwner(string file)
	{
		return OWNER;
	}

	public override IEnumerator<SynchronizationState> Synchronize()
	{
		yield return SynchronizationState.SYNCHRONIZED;
	}

	public override IEnumerator<SynchronizationState> SynchronizeFile(string file)
	{
		yield return SynchronizationState.SYNCHRONIZED;
	}

	protected override string BuildPath(string file)
	{
		return StorageUtils.BuildLocalPath(file);
	}
}
}
