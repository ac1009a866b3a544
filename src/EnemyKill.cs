/// <summary>
/// A kill GameManager records: the enemy killed, the player's vehicle at the time and whether a
/// grenade did it.
/// </summary>
public class EnemyKill
{
    public Enemy.Type enemyType;
    public VehicleData.Type vehicleType;
    public bool isGrenadeGun;

    public EnemyKill(Enemy.Type enemyType, VehicleData.Type vehicleType, bool isGrenadeGun)
    {
        this.enemyType = enemyType;
        this.vehicleType = vehicleType;
        this.isGrenadeGun = isGrenadeGun;
    }
}
