/// <summary>
/// What an entity is made of (MamboVehicle.material, Enemy.material, PlayerExtension.material).
/// </summary>
public enum EntityMaterialType
{
	None = 0,
	Metal = 10
}
