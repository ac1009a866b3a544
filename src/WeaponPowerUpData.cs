/*
 * Weapon asset type with its own create-menu entry and all behaviour inherited from WeaponData.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WeaponPowerUp", menuName = "Data/Mambo/Item/WeaponPowerUp", order = 1)]
public class WeaponPowerUpData : WeaponData {
}
