/*
 * A stage restriction asset that, by type, requires a specific weapon, one of a set of ammo types,
 * or weapon DPS at or under a limit. GetLocalizedDescription builds its text from the localized
 * "RestrictionPlayWith" format, and IsEquipmentMeetingTheRestriction checks a list of equipped
 * items against it. IsPlayerEquipmentMeetingTheRestriction feeds that check from the items
 * PlayerStats.instance reports as equipped.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

[CreateAssetMenu(fileName = "Restriction", menuName = "Data/Restriction", order = 1)]
public class RestrictionData : ScriptableObject {
    
    public enum RestrictionType {
        None = 0,
        Weapon = 10,
        Ammo = 20,
        DPSLessThan = 30,
    };
    
    public RestrictionType restrictionType;
    public Sprite icon;

    /// <summary>
    /// Each payload field below applies only to the restriction type named in its attribute.
    /// </summary>
    [ConditionalHide("restrictionType", (int)RestrictionType.Weapon, true)]
    public WeaponData weapon;

    [ConditionalHide("restrictionType", (int)RestrictionType.Ammo, true)]
    public List<AmmoData> ammos;

    [ConditionalHide("restrictionType", (int)RestrictionType.DPSLessThan, true)]
    public int dpsLessThan;

    /// <summary>
    /// Each case fills the same "RestrictionPlayWith" format; the ammo case joins localized ammo
    /// names with ", " after the localized "Ammo" label, and None or any unlisted type gives an
    /// empty string.
    /// </summary>
    public string GetLocalizedDescription() {
        switch (restrictionType) {
            case RestrictionType.Weapon: {
                return string.Format(LanguageManager.Instance.GetTextValue("RestrictionPlayWith"), weapon.GetLocalizedName());
            }
            case RestrictionType.Ammo: {
                string ammosStr = string.Empty;
                for (int i = 0; i < ammos.Count; ++i) {
                    string ammoStr = ammos[i].GetLocalizedName();
                    if (ammosStr.Length > 0) {
                        ammosStr += ", " + ammoStr;
                    } else {
                        ammosStr = ammoStr;
                    }
                }
                ammosStr = string.Format("{0}: {1}", LanguageManager.Instance.GetTextValue("Ammo"), ammosStr);
                return string.Format(LanguageManager.Instance.GetTextValue("RestrictionPlayWith"), ammosStr);
            }
            case RestrictionType.DPSLessThan: {
                return string.Format(LanguageManager.Instance.GetTextValue("RestrictionPlayWith"), "DPS < " + dpsLessThan);
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Weapon passes if any item is the configured weapon. Ammo and DPSLessThan decide on the first
    /// Weapon-type item only, and a DPS equal to the limit passes. With no weapon equipped those
    /// cases fail, while None passes any equipment.
    /// </summary>
    public bool IsEquipmentMeetingTheRestriction(List<PlayerItemData> equipment) {
        switch (restrictionType) {
            case RestrictionType.Weapon: {
                for (int i = 0; i < equipment.Count; ++i) {
                    if (equipment[i] == this.weapon) {
                        return true;
                    }
                }
                return false;
            }
            case RestrictionType.Ammo: {
                for (int i = 0; i < equipment.Count; ++i) {
                    if (equipment[i].GetItemType() == PlayerItemData.Type.Weapon) {
                        WeaponData weapon = equipment[i] as WeaponData;
                        return this.ammos.Contains(weapon.ammo);
                    }
                }
                return false;
            }
            case RestrictionType.DPSLessThan: {
                for (int i = 0; i < equipment.Count; ++i) {
                    if (equipment[i].GetItemType() == PlayerItemData.Type.Weapon) {
                        WeaponData weapon = equipment[i] as WeaponData;
                        return (weapon.GetCurrentDPS() <= this.dpsLessThan);
                    }
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Maps each equipped entry to its item before running the check.
    /// </summary>
    public bool IsPlayerEquipmentMeetingTheRestriction() {
        List<PlayerStats.PlayerEquipment> all = PlayerStats.instance.GetAllEquippedItems();
        return IsEquipmentMeetingTheRestriction(all.ConvertAll(x => x.item));
    }  
};
