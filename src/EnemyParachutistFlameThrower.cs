using UnityEngine;

public class EnemyParachutistFlameThrower : Enemy
{
    [Header("Parachutist flame thrower")]
    public Transform flameThrowerRoot;
    public EnemyWeaponSourceSpriteAim spriteAim;

    /// <summary>
    /// Runs in LateUpdate so the flame follows the aim computed during Update.
    /// </summary>
    private void LateUpdate()
    {
        flameThrowerRoot.position = spriteAim.weaponStartPosition;

        var direction = spriteAim.GetBurstDirection();
        var angle = direction.Angle360(Vector2.right);
        flameThrowerRoot.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));
        return;
    }
}
