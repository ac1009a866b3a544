/*
 * Trunk item: reports the Trunk type and a fixed analytics type label, and derives its analytics
 * name from ident.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Trunk", menuName = "Data/Mambo/Item/Trunk", order = 1)]
public class TrunkData : PlayerItemData {
    public override PlayerItemData.Type GetItemType() {
        return PlayerItemData.Type.Trunk;
    }

    public override string GetDeltaDNAName() {
        // Removes every "Trunk" occurrence from ident and lowercases the first remaining
        // character, so "TrunkRed" becomes "red".
        string name = ident.Replace("Trunk", string.Empty);
        return char.ToLowerInvariant(name[0]) + name.Substring(1);
    }

    public override string GetDeltaDNAType() {
        return "CAMISETA";
    }
};
