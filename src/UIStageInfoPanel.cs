/*
 * A form for one campaign stage, refreshed from the stage field on every enable. It shows the
 * region and stage names and icon, and three mission rows with their completion state. It compares
 * the equipped weapon's DPS with the stage's difficulty bands and shows the recommended DPS, the
 * weapon card and an upgrade arrow. It listens for the not-enough-DPS event only while enabled.
 * The weapon button sends the player to the armory and leaves static markers on UIArmory.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIStageInfoPanel : UIForm
{
    public StageData stage;
    public Text regionText;
    public Text stageText;
    public Image stageIcon;
    public UIMissionRow missionRow1;
    public UIMissionRow missionRow2;
    public UIMissionRow missionRow3;
    public UIButtonPlay playButton;
    public Transform dpsRoot;
    public Text dpsDifficultyText;
    public Text dpsRecommendedText;
    public UIDps dps;
    public UIDpsPopup dpsPopup;

    public Image currentWeaponImage;
    public Transform weaponUpgradeArrow;

    private void OnEnable()
    {
        UpdatePanel();
        EventManager.instance.onStagePlayNotEnoughDPS.AddListener(OnStagePlayNotEnoughDPS);
    }
    
    private void OnDisable()
    {
        EventManager.instance.onStagePlayNotEnoughDPS.RemoveListener(OnStagePlayNotEnoughDPS);
    }

    
    private void UpdatePanel()
    {
        // With a null stage nothing is refreshed, and the previous content stays.
        if (stage != null)
        {
            PlayerStats.StageCampaignProgress progress = stage.GetCampaignProgress();
            
            RegionData region = InventoryData.instance.GetRegionByOrder(stage.campaign.region);
            regionText.text = region.GetLongLocalizedName();
            stageText.text = stage.GetLocalizedName();
            stageIcon.sprite = stage.GetIcon();
            
            missionRow1.mission = stage.campaign.mission1;
            missionRow1.SetComplete(progress.mission1Completed);
            missionRow2.mission = stage.campaign.mission2;
            missionRow2.SetComplete(progress.mission2Completed);
            missionRow3.mission = stage.campaign.mission3;
            missionRow3.SetComplete(progress.mission3Completed);

            // The popup's stage is assigned here, so OnStagePlayNotEnoughDPS only needs to push
            // it.
            dpsPopup.stage = stage;
            playButton.stage = stage;

            // The hard cast throws if the equipped item is not a WeaponData.
            WeaponData weapon = (WeaponData)PlayerStats.instance.equippedWeapon.item;
            int currentDPS = weapon.GetCurrentDPS();
            // One difficulty result colours both the DPS widget and the difficulty text, so they
            // always match.
            StageData.DPSDifficulty difficulty = stage.GetDPSDifficulty(currentDPS);
            dps.dpsValue = currentDPS;
            dps.SetColor(difficulty.color);
            dpsDifficultyText.color = difficulty.color;
            dpsDifficultyText.text = difficulty.localizedName;
            dpsRecommendedText.text = LanguageManager.Instance.GetTextValue("DpsRecommended") + " " + stage.dpsRequired;

            currentWeaponImage.sprite = weapon.cardSprite;
            currentWeaponImage.material = weapon.cardMaterial;
            // The arrow appears only when the weapon's progress reports that it can be upgraded.
            weaponUpgradeArrow.gameObject.SetActive(weapon.GetProgress().CanUpgrade());
        }
    }

    public void OnButtonWeaponClick()
    {
        // Both statics are set before the push, so they are already in place when the armory menu
        // opens.
        UIArmory.comesFromStagePanelToUpgradeWeapon = true;
        UIArmory.stageFromPanel = stage;
        MenuManager.instance.Push(MenuManager.Type.ArmoryWeapon);
    }

    /// <summary>
    /// The stage argument is not used; the popup shows the stage that UpdatePanel last assigned to
    /// it.
    /// </summary>
    public void OnStagePlayNotEnoughDPS(StageData stage)
    {
        dpsPopup.PushForm();
    }
}
