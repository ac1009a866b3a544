/*
 * On every enable, shows the player's rank icon, level, name and experience toward the next rank.
 * It then rebuilds two columns of stat bars for the equipped stats that have a positive value, and
 * adds skill descriptions. After layout it sizes the scroll content to the taller column and
 * scrolls to the top. Disabling sends a tutorial-end analytics event, but only after Start has run
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;

public class UIStatsPanel : UIForm
{
    public Image rangeImage;
    public Text rangeLevelText;
    public Text rangeNameText;
    public Text rangeExpText;
    public ScrollRect scroll;
    public Transform statBarsContainer1;
    public Transform statBarsContainer2;
    public UIStatBar barPrefab;
    public UIItemSkillDescription itemSkillDescriptionPrefab;

    private bool _initialized;
    
    private void Start()
    {
        _initialized = true;
    }
    
    private void OnEnable()
    {
        RangeData range = InventoryData.instance.GetRangeByLevel(PlayerStats.instance.level);
        if (range != null)
        {
            rangeImage.sprite = range.icon;
            rangeLevelText.text = LanguageManager.Instance.GetTextValue("RangeLevel") + " " + range.level;
            rangeNameText.text = range.GetLocalizedName();
            RangeData next = InventoryData.instance.GetRangeByLevel(PlayerStats.instance.level + 1);
            // When there is no range at the next level, the player is at the top rank and no
            // experience target is shown.
            if (next == null)
            {
                rangeExpText.text = LanguageManager.Instance.GetTextValue("MaxRange");
            }
            else
            {
                rangeExpText.text = LanguageManager.Instance.GetTextValue("CurrencyExperience") + " " + PlayerStats.instance.currencyExperience + "/" + next.experience;
            }
        }

        statBarsContainer1.DestroyChildren();
        statBarsContainer2.DestroyChildren();
        
        PlayerItemData.PlayerItemLevelStats stats = PlayerStats.instance.GetEquippedStats();
        var skills = PlayerStats.instance.GetEquippedSkills();
        
        for (int i = 0; i < stats.stats.Length; ++i)
        {
            PlayerItemData.PlayerItemStatValue stat = stats.stats[i];
            // The column is chosen by stat index, not by how many bars were made. For 7 stats,
            // FloorToInt(3.5) is 3, so indices 0 to 3 go to column 1 and indices 4 to 6 go to
            // column 2.
            if (stat.value > 0)
            {
                UIStatBar bar = Instantiate(barPrefab);
                bar.transform.SetParent(i <= Mathf.FloorToInt(stats.stats.Length / 2f) ? statBarsContainer1 : statBarsContainer2, false);
                // item stays null, so the bar shows equipped totals. The explicit UpdateStats call
                // after the settings replaces the one made with the prefab's own values when
                // Instantiate enabled the bar.
                bar.showNextUpgradeValue = false;
                bar.isLevelUpAnimation = false;
                bar.statType = stat.statType;
                bar.showAsAdditive = false;
                bar.UpdateStats();
            }
        }

        for (int i = 0; i < skills.Count; ++i)
        {
            PlayerItemData.PlayerItemSkill skill = skills[i];
            UIItemSkillDescription ud = Instantiate(itemSkillDescriptionPrefab);
            ud.skill = skill;
            // Each skill goes to the column with fewer children, and ties go to column 1.
            ud.transform.SetParent(statBarsContainer1.childCount > statBarsContainer2.childCount ? statBarsContainer2 : statBarsContainer1, false);
        }
        
        StartCoroutine(FitScrollCoroutine());
    }

    private void OnDisable()
    {
        // The flag skips the analytics call when the panel is disabled before Start has ever run.
        if(_initialized) DeltaDNAManager.SendFTUE("Tutorial_Stats_End");
    }

    private IEnumerator FitScrollCoroutine()
    {
        // Waiting for the end of the frame lets the layout groups size both columns before their
        // heights are read.
        yield return new WaitForEndOfFrame();
        Rect contentRect = scroll.content.rect;
        contentRect.height = Mathf.Max(statBarsContainer1.GetComponent<RectTransform>().rect.height, statBarsContainer2.GetComponent<RectTransform>().rect.height);
        scroll.content.sizeDelta = new Vector2(contentRect.width, contentRect.height);
        StartCoroutine(PosScrollCoroutine());
    }

    private IEnumerator PosScrollCoroutine()
    {
        // A short realtime wait, which is unaffected by timeScale, lets the resized content take
        // effect before the scroll jumps to the top, where 1 is the top.
        yield return new WaitForSecondsRealtime(0.01f);
        scroll.verticalNormalizedPosition = 1;
    }
}
