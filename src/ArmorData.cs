/*
 * Armor item asset that reports its item type and derives its analytics name and category.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Armor", menuName = "Data/Mambo/Item/Armor", order = 1)]
public class ArmorData : PlayerItemData
{
    public override Type GetItemType()
    {
        return PlayerItemData.Type.Armor;
    }

    public override string GetDeltaDNAName()
    {
        // Removes every "Armor" in ident, then lowercases the first character, so "ArmorSteel"
        // becomes "steel".
        string ret = ident.Replace("Armor", string.Empty);
        return char.ToLowerInvariant(ret[0]) + ret.Substring(1);
    }

    public override string GetDeltaDNAType()
    {
        return "ARMADURA";
    }
}
