/*
 * Legs item asset that reports its item type and derives its analytics name and category.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Legs", menuName = "Data/Mambo/Item/Legs", order = 1)]
public class LegsData : PlayerItemData
{
    public override Type GetItemType()
    {
        return PlayerItemData.Type.Legs;
    }

    public override string GetDeltaDNAName()
    {
        // Removes every "Legs" in ident, then lowercases the first character, so "LegsCamo" gives
        // "camo".
        string ret = ident.Replace("Legs", string.Empty);
        return char.ToLowerInvariant(ret[0]) + ret.Substring(1);
    }

    public override string GetDeltaDNAType()
    {
        return "PANTALONES";
    }
}
