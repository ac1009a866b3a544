namespace TypeReferences
{
	/// <summary>
	/// How the inspector's type dropdown groups the types it lists.
	/// </summary>
	public enum ClassGrouping
	{
		ByNamespaceFlat
	}
}
