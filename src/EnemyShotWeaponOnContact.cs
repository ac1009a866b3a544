using UnityEngine;

/// <summary>
/// Shots a weapon when collider is touching the player.
/// Note: The player also needs to have one Collider2D.
/// </summary>
public class EnemyShotWeaponOnContact : MonoBehaviour
{
    public EnemyWeaponSource weapon;

    private void OnTriggerStay2D(Collider2D other)
    {
        // This runs every physics step while the trigger overlaps, but never starts a burst while
        // one is firing. The overlapping collider is not checked.
        if(!weapon.isFiringBurst)
        {
            weapon.FireOneBurst(true);
        }
        return;
    }
}
