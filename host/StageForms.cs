using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Menu scene's stage forms: the campaign's stage form and the special event's form, each with
/// its Play buttons and the popups they open (too little DPS, restrictions not met, the energy form).
/// </summary>
public static partial class MenuScene
{
	/// <summary>The campaign's stage form: the stage's texts and missions, the DPS against the stage, the weapon button and Play.</summary>
	static UIStageInfoPanel StageInfoPanel(Transform forms)
	{
		UIStageInfoPanel panel = Hidden<UIStageInfoPanel>(forms, "StageInfo");
		Transform t = panel.transform;
		panel.regionText = Label(t, "Region");
		panel.stageText = Label(t, "Stage");
		panel.stageIcon = Picture(t, "Icon");
		UICurrencyPrice reward = GameScene.CreateCurrencyPricePrefab();
		panel.missionRow1 = GameScene.BuildMissionRow(panel.gameObject, "Mission1", reward);
		panel.missionRow2 = GameScene.BuildMissionRow(panel.gameObject, "Mission2", reward);
		panel.missionRow3 = GameScene.BuildMissionRow(panel.gameObject, "Mission3", reward);
		panel.dpsRoot = Node(t, "DpsRoot");
		panel.dps = Dps(panel.dpsRoot);
		panel.dpsDifficultyText = Label(panel.dpsRoot, "Difficulty");
		panel.dpsRecommendedText = Label(panel.dpsRoot, "Recommended");
		Button weapon = Add<Button>(t, "Weapon");
		weapon.onClick.AddPersistentListener(panel.OnButtonWeaponClick);
		panel.currentWeaponImage = weapon.gameObject.AddComponent<Image>();
		panel.weaponUpgradeArrow = Node(weapon.transform, "UpgradeArrow");
		panel.dpsPopup = DpsPopup(forms);
		panel.playButton = PlayButton(t, "Play");
		panel.playButton.showDpsPanel = true;
		return panel;
	}

	/// <summary>An event's form: its texts, preview, restrictions and mystery prizes, and a DPS readout and Play button per difficulty.</summary>
	static UISpecialEventInfoPanel SpecialEventInfoPanel(Transform forms)
	{
		UISpecialEventInfoPanel panel = Hidden<UISpecialEventInfoPanel>(forms, "SpecialEventInfo");
		Transform t = panel.transform;
		panel.textName = Label(t, "Name");
		panel.textDescription = Label(t, "Description");
		panel.textRestrictions = Label(t, "Restrictions");
		panel.textMisteryPrize = Label(t, "MisteryPrize");
		panel.previewContainer = Node(t, "Preview");
		panel.restrictionsContainer = Node(t, "RestrictionRows");
		panel.restrictionRowPrefab = RestrictionRowPrefab();
		panel.rewardsContainer = Node(t, "Rewards");
		panel.rewardRowPrefab = PackRowPrefab();
		panel.textEasyPrizes = Label(t, "EasyPrizes");
		panel.textNormalPrizes = Label(t, "NormalPrizes");
		panel.textHardPrizes = Label(t, "HardPrizes");
		panel.dpsRecommendationEasy = DpsRecommended(t, "EasyDps");
		panel.dpsRecommendationNormal = DpsRecommended(t, "NormalDps");
		panel.dpsRecommendationHard = DpsRecommended(t, "HardDps");
		panel.buttonPlayEasy = EventPlayButton(t, "PlayEasy");
		panel.buttonPlayNormal = EventPlayButton(t, "PlayNormal");
		panel.buttonPlayHard = EventPlayButton(t, "PlayHard");
		panel.dpsPopup = DpsPopup(forms);
		panel.restrictionsPopup = RestrictionsPopup(forms);
		return panel;
	}

	static UIButtonPlay EventPlayButton(Transform parent, string name)
	{
		UIButtonPlay play = PlayButton(parent, name);
		play.showDpsPanel = true;
		play.showRestrictionsPanel = true;
		return play;
	}

	/// <summary>
	/// A stage's Play button: a price button showing the energy it takes, its tap wired to the play
	/// button (which spends the energy itself); the touch blocker and the effect show once bought.
	/// </summary>
	static UIButtonPlay PlayButton(Transform parent, string name)
	{
		UIFormButton button = FormButton(parent, name, UIFormButton.ButtonType.TextAndPriceHorizontal);
		UIButtonPlay play = button.gameObject.AddComponent<UIButtonPlay>();
		play.button = button;
		play.energyPanel = parent.parent.Find("EnergyPanel").GetComponent<UIEnergyPanel>();
		play.touchBlocker = Hidden(parent, name + "TouchBlocker");
		play.effect = Hidden(button.transform, "Effect");
		button.button.onClick.AddPersistentListener(play.OnClick);
		return play;
	}

	/// <summary>The popup a Play tap opens when the weapon's DPS is too low: the DPS, Upgrade and Play anyway.</summary>
	static UIDpsPopup DpsPopup(Transform forms)
	{
		UIDpsPopup popup = Hidden<UIDpsPopup>(forms, "DpsPopup");
		Transform t = popup.transform;
		popup.dps = Dps(t);
		popup.dpsDifficultyText = Label(t, "Difficulty");
		popup.dpsRecommendedText = Label(t, "Recommended");
		popup.buttonUpgrade = Add<Button>(t, "Upgrade");
		popup.buttonUpgrade.onClick.AddPersistentListener(popup.OnUpgradeButtonClick);
		popup.buttonPlay = PlayButton(t, "Play");
		BackKeyButton(t, "Close").onClick.AddPersistentListener(popup.PopForm);
		return popup;
	}

	/// <summary>The popup a Play tap opens when the equipment does not meet the event's restrictions.</summary>
	static UIRestrictionsPopUp RestrictionsPopup(Transform forms)
	{
		UIRestrictionsPopUp popup = Hidden<UIRestrictionsPopUp>(forms, "RestrictionsPopup");
		Transform t = popup.transform;
		popup.restrictionsContainer = Node(t, "Rows");
		popup.restrictionRowPrefab = RestrictionRowPrefab();
		popup.buttonEquip = Add<Button>(t, "Equip");
		popup.buttonEquip.onClick.AddPersistentListener(popup.OnEquipButtonClick);
		popup.imageButtonEquip = Picture(popup.buttonEquip.transform, "Image");
		popup.textButtonEquip = Label(popup.buttonEquip.transform, "Text");
		popup.buttonArmory = Add<Button>(t, "Armory");
		popup.buttonArmory.onClick.AddPersistentListener(popup.OnArmoryButtonClick);
		BackKeyButton(t, "Close").onClick.AddPersistentListener(popup.PopForm);
		return popup;
	}

	static UIDPSStageRecommended DpsRecommended(Transform parent, string name)
	{
		UIDPSStageRecommended recommended = Add<UIDPSStageRecommended>(parent, name);
		recommended.uiDps = Dps(recommended.transform);
		recommended.textRecommendation = Label(recommended.transform, "Recommendation");
		recommended.textDifficulty = Label(recommended.transform, "Difficulty");
		return recommended;
	}
}
