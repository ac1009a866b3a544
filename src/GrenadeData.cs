/*
 * Grenade item asset that pairs a Gun, a HUD sprite and a fire sound with its item type and
 * analytics naming.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Grenade", menuName = "Data/Mambo/Item/Grenade", order = 1)]
public class GrenadeData : PlayerItemData
{
	public Gun gun;

	public Sprite hud;

	public AudioClip audioClipOnFire;

    public override Type GetItemType()
    {
        return PlayerItemData.Type.Grenade;
    }

    public override string GetDeltaDNAName()
    {
        // Removes every "Grenade" in ident, then lowercases the first character; ident needs text
        // beyond "Grenade" for ret[0] to exist.
        string ret = ident.Replace("Grenade", string.Empty);
        return char.ToLowerInvariant(ret[0]) + ret.Substring(1);
    }

    public override string GetDeltaDNAType()
    {
        return "GRANADA";
    }
}
