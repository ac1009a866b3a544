using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

[CreateAssetMenu(fileName = "SpecialEvent", menuName = "Data/Special event", order = 1)]
public class SpecialEventData : ScriptableObject {

    public string ident;
    public string keyName;
    public string keyDescription;
    public int playerLevelToUnlock;
    public List<Blueprint> misteryRewards = new List<Blueprint>();
    public Transform preview;

    public List<RestrictionData> restrictions;

	// Stages for each level of difficulty
	public StageData stageEasy;
	public StageData stageNormal;
	public StageData stageHard;

    // Localized texts
	public string GetLocalizedName() {
        return LanguageManager.Instance.GetTextValue(keyName);
    }

	public string GetLocalizedDescription() {
		return LanguageManager.Instance.GetTextValue(keyDescription);
	}

	// Is this special event unlocked for this player
	public bool IsUnlocked() {
		// A player whose level equals playerLevelToUnlock counts as unlocked.
		return PlayerStats.instance.level >= playerLevelToUnlock;
	}

    // Returns wheter the party meets all the restrictions of this event
    public bool IsEquipmentMeetingTheRestrictions(List<PlayerItemData> equipment) {
        // An empty restrictions list passes. The loop has no early exit, so every restriction is
        // evaluated even after one fails.
        bool meetsRestrictions = true;
        for (int i = 0; i < restrictions.Count; i++) {
            meetsRestrictions &= restrictions[i].IsEquipmentMeetingTheRestriction(equipment);
        }
        return meetsRestrictions;
    }

    // Returns wheter the player's party meets all the restrictions of this event
    public bool IsPlayerEquipmentMeetingTheRestrictions() {
        List<PlayerStats.PlayerEquipment> playerEquipment = PlayerStats.instance.GetAllEquippedItems();
        // Only the item of each equipped entry is checked against the restrictions.
        return IsEquipmentMeetingTheRestrictions(playerEquipment.ConvertAll((x) => x.item));
    }
}
