/*
 * Region asset listing its stages and ordering; it builds short and numbered localized names and
 * finds a stage by its campaign order.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

[CreateAssetMenu(fileName = "Region", menuName = "Data/Region", order = 1)]
public class RegionData : ScriptableObject {
	public string keyName;
	public Sprite previewBackground;
	public Transform preview;
	public int order; 
	public List<StageData> stages;

	public string GetLocalizedName() {
		return LanguageManager.Instance.GetTextValue(this.keyName);
	}

	/// <summary>
	/// With order 2 this gives the localized "Region" text, then " 2 - ", then the region's
	/// localized name.
	/// </summary>
	public string GetLongLocalizedName() {
		LanguageManager lm = LanguageManager.Instance;
		return lm.GetTextValue("Region") + " " + order + " - " + lm.GetTextValue(this.keyName);
	}

	/// <summary>
	/// Linear search returning the first stage whose campaign order matches, or null when none
	/// does.
	/// </summary>
	public StageData GetStageByOrder(int stageOrder) {
		for (int i = 0; i < stages.Count; ++i) {
			if (stages[i].campaign.order == stageOrder) {
				return stages[i];
			}
		}
		return null;
	}
};
