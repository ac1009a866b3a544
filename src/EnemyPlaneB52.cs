using UnityEngine;

public class EnemyPlaneB52 : Enemy
{
    [Header("Plane B52")]
    public Animator cannonAnimator;
    public Animator bulletsAnimator;
    public EnemyWeaponSource weaponSource;

    private void Update()
    {
        // The cannon animation runs during a burst and for the last 0.5 s before the next one, so
        // it winds up before firing.
        cannonAnimator.enabled = weaponSource.isFiringBurst || weaponSource.GetRemainingTimeForNextBurst() < 0.5f;
        bulletsAnimator.enabled = weaponSource.isFiringBurst;
    }
}
