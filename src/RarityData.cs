/*
 * Rarity asset holding a colour, material and name key, plus a static map from each rarity type to
 * a fixed lowercase analytics label.
 */
using UnityEngine;
using SmartLocalization;

[CreateAssetMenuAttribute(fileName = "Rarity", menuName = "Data/Rarity", order = 1)]
public class RarityData : ScriptableObject {

	/// <summary>
	/// Values are ordered from Common up to Legendary, with Epic placed between Rare and Legendary
	/// at 25.
	/// </summary>
	public enum Type {
		Common 		= 10,
		Rare 		= 20,
		Epic        = 25,
		Legendary 	= 30,
	};

	public Type type;
	public string keyName;
	public Color color;
	public Material saturationMaterial;

	public string GetLocalizedName() {
		return LanguageManager.Instance.GetTextValue(this.keyName);
	}

	/// <summary>
	/// Used by PlayerItemData and WeaponData when building transaction names; an unlisted value
	/// yields an empty string.
	/// </summary>
	public static string GetDeltaDNAName(RarityData.Type type) {
		switch (type) {
			case RarityData.Type.Common: return "comun";
			case RarityData.Type.Rare: return "rara";
			case RarityData.Type.Epic: return "epica";
			case RarityData.Type.Legendary: return "legendaria";
		}
		return string.Empty;
	}
};
