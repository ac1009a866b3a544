/*
 * Glasses item asset that reports its item type and derives its analytics name and category.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Glasses", menuName = "Data/Mambo/Item/Glasses", order = 1)]
public class GlassesData : PlayerItemData
{
    public override Type GetItemType()
    {
        return PlayerItemData.Type.Glasses;
    }

    public override string GetDeltaDNAName()
    {
        // Removes every "Glasses" in ident, then lowercases the first character, so "GlassesRound"
        // gives "round".
        string ret = ident.Replace("Glasses", string.Empty);
        return char.ToLowerInvariant(ret[0]) + ret.Substring(1);
    }

    public override string GetDeltaDNAType()
    {
        return "CARA";
    }
}
