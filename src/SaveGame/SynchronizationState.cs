namespace SaveGame
{
/// <summary>
/// Steps a storage synchronization reports: SYNCHRONIZING while it runs, then SYNCHRONIZED or FAILED.
/// </summary>
public enum SynchronizationState
{
	SYNCHRONIZING,
	SYNCHRONIZED,
	FAILED
}
}
