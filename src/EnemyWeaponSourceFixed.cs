using UnityEngine;

/// <summary>
/// A weapon that fires from a set point along a set direction, both moved by its enemy (for
/// example from a skeleton's bones), rather than at the player.
/// </summary>
public class EnemyWeaponSourceFixed : EnemyWeaponSource
{
    /// <summary>
    /// Where shots start, in this object's local space.
    /// </summary>
    public Vector2 sourcePosition;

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
        return transform.TransformPoint(sourcePosition);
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
