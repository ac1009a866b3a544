/*
 * Shows one stage mission as a row. Assigning mission or enabling the object rebuilds the text and
 * one reward entry for each kind of reward the mission carries, and SetComplete switches the row
 * between its pending and completed look.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMissionRow : MonoBehaviour
{
    private StageMission _mission = null;

    public StageMission mission
    {
        get
        {
            return _mission;
        }
        set
        {
            _mission = value;
            UpdateInfo();
        }
    }
    
    public Sprite starOnSprite;
    public Sprite starOffSprite;
    public Image starImage;
    public Text missionText;
    public Transform rewardsContainer;
    public Transform background;
    public UICurrencyPrice missionRewardPrefab;
    public UIPackShopRow blueprintRewardPrefab;

    void OnEnable()
    {
        UpdateInfo();
    }

    void UpdateInfo()
    {
        // Cleared first so repeated rebuilds, from the setter and from OnEnable, don't stack
        // duplicate reward entries.
        rewardsContainer.DestroyChildren();

        // With no mission or no mission data, the row keeps an empty reward list and whatever text
        // it already had.
        if (mission != null && mission.data != null)
        {
            missionText.text = mission.data.GetText(mission.arg1, mission.arg2, mission.argWeapon);

            // Up to three entries are added, in this order: experience, currency prize, then an
            // item blueprint, each only when its amount is above zero.
            if (mission.experience > 0)
            {
                UICurrencyPrice m = Instantiate<UICurrencyPrice>(missionRewardPrefab);
                m.price = new CurrencyPrice(CurrencyData.Type.Experience, mission.experience);
                m.transform.SetParent(rewardsContainer.transform, false);
            }

            if (mission.prize != null && mission.prize.quantity > 0)
            {
                UICurrencyPrice m = Instantiate<UICurrencyPrice>(missionRewardPrefab);
                m.price = mission.prize;
                m.transform.SetParent(rewardsContainer.transform, false);
            }

            if (mission.blueprintItem != null && mission.blueprintQuantity > 0)
            {
                UIPackShopRow r = Instantiate<UIPackShopRow>(blueprintRewardPrefab);
                r.useShortDescription = true;
                r.DisableNormalBackgroundColor();
                r.blueprint = Blueprint.CreatePlayerItemBlueprint(mission.blueprintItem, mission.blueprintQuantity);
                r.transform.SetParent(rewardsContainer.transform, false);
            }
        }
    }

    public void SetComplete(bool complete)
    {
        // Completed rows hide the background and rewards, show the lit star and fade the text to
        // half opacity; false restores all four.
        background.gameObject.SetActive(!complete);
        rewardsContainer.gameObject.SetActive(!complete);
        starImage.sprite = complete ? starOnSprite : starOffSprite;
        Color c = missionText.color;
        c.a = complete ? 0.5f : 1.0f;
        missionText.color = c;
    }
}
