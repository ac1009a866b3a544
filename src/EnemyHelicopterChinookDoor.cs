/*
 * Marks the door whose weapon source the door animator states read.
 */
using UnityEngine;

public class EnemyHelicopterChinookDoor : MonoBehaviour
{
    public EnemyWeaponSource weaponSource = null;
}
