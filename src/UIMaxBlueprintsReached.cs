/*
 * On start, writes a blueprints-maximum message that embeds the scrap currency's name in its
 * color. If a blueprint is assigned, it also spawns a preview showing the scraps that blueprint
 * yielded.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMaxBlueprintsReached : MonoBehaviour 
{
    public Text text;
    public Transform blueprintContainer;
    public Blueprint maxBlueprintReached;
    public UIBlueprint blueprintPrefab;

    void Start()
    {
        // Blueprints maxims reached
        CurrencyData scrap = InventoryData.instance.GetCurrencyByType(CurrencyData.Type.Scrap);
        string scrapName = ColorConverter.TagStringWithColor(scrap.GetLocalizedName(), scrap.color);
        text.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("BlueprintsMaximumReached"), scrapName);

        // The message is written either way; the preview is added only when a blueprint is
        // assigned.
        if (maxBlueprintReached != null)
        {
            UIBlueprint prefab = Instantiate(blueprintPrefab);
            prefab.blueprint = maxBlueprintReached;
            prefab.transform.SetParent(blueprintContainer, false);
            prefab.ShowScrapsForTutorial(maxBlueprintReached.GetScrapRewardCollected());
        }
    }
}
