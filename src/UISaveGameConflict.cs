/*
 * Dialog comparing local and remote save data so the player can choose one. SetData fills both
 * sides with the last completed campaign stage as region-order, the level with its range icon,
 * money and gold. Each button tells the save manager which side was chosen and then hides the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UISaveGameConflict : MonoBehaviour
{
	public Image imageLocalLevel;
	public Text textLocalCampaign;
	public Text textLocalLevel;
	public Text textLocalMoney;
	public Text textLocalGold;

	public Image imageRemoteLevel;
	public Text textRemoteCampaign;
	public Text textRemoteLevel;
	public Text textRemoteMoney;
	public Text textRemoteGold;

	public void SetData(StageData localLastCompletedCampaignStage, int localLevel, int localMoney, int localGold,
						StageData remoteLastCompletedCampaignStage, int remoteLevel, int remoteMoney, int remoteGold)
    {
        int localRegionOrder = 1;
        int localCampaignOrder = 1;
        // With no completed stage, that side shows 1-1.
        if (localLastCompletedCampaignStage != null)
        {
            localRegionOrder = localLastCompletedCampaignStage.campaign.region;
            localCampaignOrder = localLastCompletedCampaignStage.campaign.order;
        }
		textLocalCampaign.text = string.Format("{0}: {1}-{2}", LanguageManager.Instance.GetTextValue("MenuCampaign"), localRegionOrder, localCampaignOrder);

        int remoteRegionOrder = 1;
        int remoteCampaignOrder = 1;
        if (remoteLastCompletedCampaignStage != null)
        {
            remoteRegionOrder = remoteLastCompletedCampaignStage.campaign.region;
            remoteCampaignOrder = remoteLastCompletedCampaignStage.campaign.order;
        }
        textRemoteCampaign.text = string.Format("{0}: {1}-{2}", LanguageManager.Instance.GetTextValue("MenuCampaign"), remoteRegionOrder, remoteCampaignOrder);

        // A level with no range blanks that side's level text and leaves its icon on its previous
        // sprite.
        RangeData localRange = InventoryData.instance.GetRangeByLevel(localLevel);
		RangeData remoteRange = InventoryData.instance.GetRangeByLevel(remoteLevel);

		// level
		if (localRange != null) {
			imageLocalLevel.sprite = localRange.icon; 
			textLocalLevel.text = string.Format("{0} {1}", LanguageManager.Instance.GetTextValue("RangeLevel"), localLevel);
		} else {
			textLocalLevel.text = string.Empty;
		}
		if (remoteRange != null) {
			imageRemoteLevel.sprite = remoteRange.icon; 
			textRemoteLevel.text = string.Format("{0} {1}", LanguageManager.Instance.GetTextValue("RangeLevel"), remoteLevel);
		} else {
			textRemoteLevel.text = string.Empty;
		}

		// money
		textLocalMoney.text = localMoney.ToString();
		textLocalGold.text = localGold.ToString();

		textRemoteMoney.text = remoteMoney.ToString();
		textRemoteGold.text = remoteGold.ToString();
	}

	public void OnLocalButtonClicked()
	{
		// Only this object is hidden; loading is left to the save manager.
		SaveGameManager.instance.UserSelectedLoadFromLocal();
		gameObject.SetActive(false);
	}

	public void OnRemoteButtonClicked()
	{
		SaveGameManager.instance.UserSelectedLoadFromRemote();
		gameObject.SetActive(false);
	}
}
