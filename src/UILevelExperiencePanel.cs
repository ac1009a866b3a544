/*
 * Form showing the current rank's icon, level and name, plus experience toward the next rank,
 * refreshed only when the form is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelExperiencePanel : UIForm 
{
    public Image rangeImage;
    public Text rangeLevelText;
    public Text rangeNameText;
    public Text rangeNextText;
    public Slider rangeSlider;
    public Button buttonClose;

    private void OnEnable() 
    {
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        RangeData curRange = InventoryData.instance.GetRangeByLevel(PlayerStats.instance.level);

        // If no range exists for the player's level, the widgets keep their previous contents.
        if (curRange != null)
        {
            rangeImage.sprite = curRange.icon;
            rangeLevelText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("RangeLevel") + " " + curRange.level;
            rangeNameText.text = curRange.GetLocalizedName();

            RangeData nextRange = InventoryData.instance.GetRangeByLevel(PlayerStats.instance.level + 1);

            if (nextRange != null)
            {
                // Shows the label followed by a value such as "150/600", and sets the slider to
                // 150 / 600 = 0.25.
                rangeNextText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("RangeExpForNext") + ": " + PlayerStats.instance.currencyExperience + "/" + nextRange.experience;
                rangeSlider.value = (float)PlayerStats.instance.currencyExperience / (float)nextRange.experience;
            }
            else
            {
                // At the last rank, a no-more text replaces the progress and the slider is hidden.
                rangeNextText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("RangeNoMore");
                rangeSlider.gameObject.SetActive(false);
            }
        }
    }
}
