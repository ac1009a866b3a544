/*
 * Popup form that checks a stage's DPS before play. OnEnable shows the equipped weapon's DPS, its
 * difficulty band for the stage and the required DPS, and passes the stage to the play button.
 * Play stores the stage in GameManager.loadingStage and loads the Game scene. Upgrade marks
 * UIArmory as coming from this stage and opens the armory weapon screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDpsPopup : UIForm
{
    public UIDps dps;
    public Text dpsDifficultyText;
    public Text dpsRecommendedText;
    public Button buttonUpgrade;
    public UIButtonPlay buttonPlay;
    public StageData stage;

    void OnEnable()
    {
        if (stage != null)
        {
            var weapon      = (WeaponData)PlayerStats.instance.equippedWeapon.item;
            int dpsValue    = weapon.GetCurrentDPS();
            StageData.DPSDifficulty DPSDifficulty     = stage.GetDPSDifficulty(dpsValue);
            dps.dpsValue    = dpsValue;
            dps.SetColor(DPSDifficulty.color);
            dpsDifficultyText.color = DPSDifficulty.color;
            dpsDifficultyText.text  = DPSDifficulty.localizedName;
            dpsRecommendedText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("DpsRecommended") + ' ' + stage.dpsRequired;
            buttonPlay.stage        = stage;
        }
    }

    public void OnButtonPlayClick()
    {
        GameManager.loadingStage  = stage;
        Loading.LoadNextScene("Game");
    }

    public void OnUpgradeButtonClick()
    {
        // These statics are set before the form is popped and the armory screen is pushed, so
        // UIArmory can read them.
        UIArmory.comesFromStagePanelToUpgradeWeapon = true;
        UIArmory.stageFromPanel                     = stage;
        PopForm();
        MenuManager.instance.Push(MenuManager.Type.ArmoryWeapon);
    }
}
