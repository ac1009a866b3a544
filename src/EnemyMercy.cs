/// <summary>
/// A mercy GameManager records: an enemy that left the level without being killed.
/// </summary>
public class EnemyMercy
{
    public Enemy.Type enemyType;

    public EnemyMercy(Enemy.Type enemyType)
    {
        this.enemyType = enemyType;
    }
}
