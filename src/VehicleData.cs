/*
 * Describes a vehicle as a Unity asset with its type, icon and localization keys, and resolves
 * those keys to text through the shared language manager.
 */
using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "Vehicle", menuName = "Data/Vehicle", order = 1)]
public class VehicleData : ScriptableObject {
	/// <summary>
	/// Each member has an explicit number, so reordering them keeps every stored value the same.
	/// </summary>
	public enum Type {
		OnFoot = 10,
		Horse = 20,
		IronArmor = 30,
		Motorbike = 40,
		Jetski = 50
	};

    public string ident;
	public Type type;
	public string keyName;
	public string keyDescription;
	public Sprite icon;

	// Localized texts
	public string GetLocalizedName() {
		return LanguageManager.Instance.GetTextValue(keyName);
	}

	public string GetLocalizedDescription() {
		return LanguageManager.Instance.GetTextValue(keyDescription);
	}
}
