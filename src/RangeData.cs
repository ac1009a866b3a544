/*
 * Range asset with a level, icon and name key, plus experience and currency rewards; only the name
 * is resolved, via LanguageManager.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

[CreateAssetMenu(fileName = "Range", menuName = "Data/Range", order = 1)]
public class RangeData : ScriptableObject {
    public int level;
    public Sprite icon;
    public string keyName;

	[Header("Reward")]
	public int experience = 1000;
	public List<CurrencyPrice> currencyRewards = new List<CurrencyPrice>();

	public string GetLocalizedName() {
		return LanguageManager.Instance.GetTextValue(keyName);
	}
};
