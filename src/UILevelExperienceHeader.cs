/*
 * Every frame, refreshes the rank label and icon for the player's level and the fraction of
 * experience earned toward the next rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelExperienceHeader : MonoBehaviour 
{
    public Image rangeIcon;
    public Text text;
    public Slider expSlider;

    void Start()
    {
        UpdateInfo();
    }

    void Update()
    {
        UpdateInfo();
    }

    void UpdateInfo()
    {
        int level = PlayerStats.instance.level;
        RangeData range = InventoryData.instance.GetRangeByLevel(level);
        RangeData nextRange = InventoryData.instance.GetRangeByLevel(level + 1);

        text.text = SmartLocalization.LanguageManager.Instance.GetTextValue("RangeLevel") + " " + range.level;
        rangeIcon.sprite = range.icon;
        rangeIcon.preserveAspect = true;

        if (nextRange != null)
        {
            // Experience divided by the next rank's threshold. For example, 150 of 600 gives 0.25.
            // At the last rank there is no next range and the bar is 0.
            expSlider.value = (float)CurrencyManager.instance.GetCurrency(CurrencyData.Type.Experience) / (float)nextRange.experience;
        }
        else
        {
            expSlider.value = 0;
        }
    }
}
