/*
 * A ScriptableObject asset, made from the Data/Ammo menu, that holds one ammo kind's settings and
 * resolves its display name by passing keyName to the localization manager.
 */
using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "Ammo", menuName = "Data/Ammo", order = 1)]
public class AmmoData : ScriptableObject
{
    public enum AmmoType
    {
        Bullet = 10,
        Cartridge = 20,
        Flame = 30,
        Rocket = 40,
    }

    // Data.
    public AmmoType ammoType;
    public string ident;
    public string keyName;
    public int shots = 1;
    public Transform sfx;
    public Sprite icon;
    public Sprite hud;

    public string GetLocalizedName()
    {
        return LanguageManager.Instance.GetTextValue(this.keyName);
    }

}
