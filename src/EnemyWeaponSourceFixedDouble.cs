using UnityEngine;

/// <summary>
/// A fixed weapon with two barrels: shots start from sourcePosition1 and sourcePosition2 in turn,
/// all along the same direction.
/// </summary>
public class EnemyWeaponSourceFixedDouble : EnemyWeaponSource
{
    /// <summary>
    /// Where the first barrel's shots start, in this object's local space.
    /// </summary>
    public Vector2 sourcePosition1;

    /// <summary>
    /// Where the second barrel's shots start, in this object's local space.
    /// </summary>
    public Vector2 sourcePosition2;

    /// <summary>
    /// World direction of the shots.
    /// </summary>
    public Vector2 autoTargetVector = Vector2.left;

    protected override Vector2 GetAutoTargetPosition()
    {
        return GetShotPosition(0) + autoTargetVector.normalized * weaponData.fireRange.max;
    }

    protected override Vector2 GetShotPosition(int shotIndex)
    {
        return transform.TransformPoint((shotIndex % 2 == 0) ? sourcePosition1 : sourcePosition2);
    }

    /// <summary>
    /// Each shot follows the direction as it is when fired, unless the burst aims at the player.
    /// </summary>
    protected override Vector2 GetShotTarget(Vector2 position)
    {
        if (isAimingAtPlayer)
        {
            return base.GetShotTarget(position);
        }
        return position + autoTargetVector.normalized * weaponData.fireRange.max;
    }
}
