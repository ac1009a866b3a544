/*
 * Boots item asset that reports its item type and derives its analytics name and category.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Boots", menuName = "Data/Mambo/Item/Boots", order = 1)]
public class BootsData : PlayerItemData
{
    public override Type GetItemType()
    {
        return PlayerItemData.Type.Boots;
    }

    public override string GetDeltaDNAName()
    {
        // Removes every "Boots" in ident, then lowercases the first character, so "BootsDesert"
        // gives "desert".
        string ret = ident.Replace("Boots", string.Empty);
        return char.ToLowerInvariant(ret[0]) + ret.Substring(1);
    }

    public override string GetDeltaDNAType()
    {
        return "BOTAS";
    }
}
