/*
 * Head item asset that carries a HUD sprite and material, and reports its item type and analytics
 * naming.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Head", menuName = "Data/Mambo/Item/Head", order = 1)]
public class HeadData : PlayerItemData
{
    public Sprite hudSprite;
    
    public Material hudMaterial;

    public override Type GetItemType()
    {
        return PlayerItemData.Type.Head;
    }

    public override string GetDeltaDNAName()
    {
        // Removes every "Head" in ident, then lowercases the first character, so "HeadPirate"
        // gives "pirate".
        string ret = ident.Replace("Head", string.Empty);
        return char.ToLowerInvariant(ret[0]) + ret.Substring(1);
    }

    public override string GetDeltaDNAType()
    {
        return "SKIN";
    }
}
