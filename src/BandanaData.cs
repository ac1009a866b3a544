/*
 * Bandana item asset with a ribbon color that defaults to white; it reports its item type and
 * derives its analytics name and category.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Bandana", menuName = "Data/Mambo/Item/Bandana", order = 1)]
public class BandanaData : PlayerItemData
{
	public Color ribbonColor = Color.white;

	public override Type GetItemType()
    {
        return PlayerItemData.Type.Bandana;
    }

    public override string GetDeltaDNAName()
    {
        // Removes every "Bandana" in ident, then lowercases the first character, so "BandanaRed"
        // gives "red".
        string ret = ident.Replace("Bandana", string.Empty);
        return char.ToLowerInvariant(ret[0]) + ret.Substring(1);
    }

    public override string GetDeltaDNAType()
    {
        return "CABEZA";
    }
}
