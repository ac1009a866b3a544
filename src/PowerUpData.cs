/*
 * Power-up asset holding a type, display keys, icon and price, with its name and description
 * resolved through LanguageManager.
 */
using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "PowerUp", menuName = "Data/Power Up", order = 1)]
public class PowerUpData : ScriptableObject {

	public enum Type {
		MoreDamage 	= 0,
		MoreHealth 	= 1,
		DoubleMag	= 2,
	};

	public Type type;
	public string keyName;
	public string keyDescription;
	public Sprite icon;
	public CurrencyPrice price;

	public string GetLocalizedName() {
		return LanguageManager.Instance.GetTextValue(this.keyName);
	}

	public string GetLocalizedDescription() {
		return LanguageManager.Instance.GetTextValue(this.keyDescription);
	}
};
