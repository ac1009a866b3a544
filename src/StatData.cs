using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "Stat", menuName = "Data/Stat", order = 1)]
public class StatData : ScriptableObject {
	/// <summary>
	/// Serialized assets store these explicit values, so renumbering an entry changes which stat
	/// existing assets refer to.
	/// </summary>
	public enum Type {
		Health = 10,
		Armor = 20,
		FirePower = 30,
		FireShootsPerMinute = 40,
		FireRange = 50,
		MagSize = 60,
		Speed = 70,
		GrenadePower = 75,
		NumGrenades = 80,
		Luck = 90,
		CriticalChance = 100
	};

	public Type type;
	public string keyName;
	public string keyDescription;

	public string editorName;						// Just for debug in editor
	public Sprite icon;
	public bool isPercentage;
	public bool isAdditive;							// true if it is a percentage being added to the base value

	// Localized texts
	public string GetLocalizedName() {
		return LanguageManager.Instance.GetTextValue(keyName);
	}

	public string GetLocalizedDescription() {
		return LanguageManager.Instance.GetTextValue(keyDescription);
	}

	// Format stat value
	public string GetFormattedValue(int value, bool showAsAdditive) {
		bool hide = false;

		// Special cases with formula-based weapons
		if (type == Type.FireShootsPerMinute && value <= 2) {				// This weapon shoots at about the same ratio than the base one, then don't show the Shoots-per-minute
			hide = true;
		}

		if (hide) {
			return "N/A";
		}

		// The plus sign needs both isAdditive and the caller's showAsAdditive. For example, 15 on
		// an additive percentage stat gives "+15%".
		string prefix = isAdditive && showAsAdditive ? "+" : string.Empty;
		string suffix = isPercentage ? "%" : string.Empty;
		return prefix + value.ToString() + suffix;
	}
}
