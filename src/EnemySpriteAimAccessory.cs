using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to work in conjunction with EnemyWeaponSourceSpriteAim.
/// Since sprites don't rotate by their own, this class moves and changes the sprites order according to the weapon aim.
/// </summary>
public class EnemySpriteAimAccessory : MonoBehaviour
{
    public EnemyWeaponSourceSpriteAim weaponSource;
    public SpriteRenderer accessory;

    public List<Vector2> localPositions = new List<Vector2>();
    public List<int> sortingOrders = new List<int>();

    private void LateUpdate()
    {
        // One aim index selects both the position and the sorting order. If an index is beyond a
        // list, the last value applied is kept.
        var index = weaponSource.GetAimIndex();
        if (localPositions.Count > index)
        {
            accessory.transform.localPosition = localPositions[index];
        }
        if (sortingOrders.Count > index)
        {
            accessory.sortingOrder = sortingOrders[index];
        }

        return;
    }
}
