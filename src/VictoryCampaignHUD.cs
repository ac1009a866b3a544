/*
 * Builds the campaign victory screen. Start fills in the region and stage names and checks whether
 * this run finishes the region. It totals experience, currency and blueprints from each mission
 * completed in this run and not yet rewarded, adds the money and gold collected during play, and
 * queues reward rows and mission animations. The queued coroutines share _animationDelay, so items
 * appear one after another and the totals panel comes last. ShowTotalReward grants money and gold,
 * saves and reveals the buttons; a successful video then doubles the money and gold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class VictoryCampaignHUD : MonoBehaviour {

	public Text regionLabel;
	public Text stageLabel;

	public Button nextButton;
	public Button videoButton;

	public UICurrencyPrice totalCurrency1;
	public UICurrencyPrice totalCurrency2;
	public UICurrencyPrice totalCurrency3;

	public SecondaryMissionHUD missionHUD1;
	public SecondaryMissionHUD missionHUD2;
	public SecondaryMissionHUD missionHUD3;

	public Transform rewardsContainer;
	public Transform totalRewardRoot;
	public Transform rewardRowPrefab;

	public UIPendingRewards pendingRewards;

	/// <summary>
	/// Each show coroutine adds its step to this delay before its first yield, so the additions
	/// happen in call order. Example: one completed mission with a prize and experience gives the
	/// mission animation at 1.2 s, rows at 1.6 s and 2.0 s, and totals at 2.8 s.
	/// </summary>
	float _animationDelay = 0f;

	/// <summary>
	/// Set when this run completes the last stage of the region for the first time; ShowTotalReward
	/// then sends the finish-region event.
	/// </summary>
	bool _regionCompleted = false;

	int _totalMoney = 0;
	int _totalGold = 0;
	int _totalExp = 0;

	List<Blueprint> _totalBlueprints = new List<Blueprint>();


	void Start () {
		MenuManager.justStageVictory = true;

		UIHeader uiHeader = UIHeader.instance;
		if (uiHeader != null) {
			uiHeader.gameObject.SetActive (true);
			uiHeader.EnableInteraction (false);
			uiHeader.ShowMessages (false);
			uiHeader.backButton.gameObject.SetActive (false);
			uiHeader.homeButton.gameObject.SetActive (false);
			uiHeader.addGoldButton.gameObject.SetActive (false);
			uiHeader.Show (0f);
		}

		_animationDelay = 0.6f;

		StageData stage = GameManager.instance.stage;

		RegionData region = InventoryData.instance.GetRegionByOrder (stage.campaign.region);
		regionLabel.text = region.GetLongLocalizedName ();
		stageLabel.text = stage.GetLocalizedName ();

		PlayerStats.StageCampaignProgress progress = stage.GetCampaignProgress ();

		GameManager gameManager = GameManager.instance;
		if (stage.IsCampaign ()) {
			
			RegionData nextRegion = InventoryData.instance.GetRegionByOrder (region.order + 1);
			StageData nextStage = region.GetStageByOrder (stage.campaign.order + 1);
			// This reads progress before this run, because the mission1Completed flag is set
			// further down. The region counts as finished only on its last stage when the main
			// mission is complete in this run but not yet recorded as complete, so this check must
			// stay above that block.
			if (nextStage == null && !progress.mission1Completed && gameManager.mainMission.isComplete) {
				_regionCompleted = true;
				// Records the next region's order so it can be unlocked later; after the final
				// region nothing is queued.
				if(nextRegion != null) PlayerStats.instance.pendingUnlockRegion = nextRegion.order;
			}
		}

		// A mission earns rewards only if it is complete and not yet rewarded; a complete but
		// already rewarded mission gets the rewarded animation below instead.
		bool isMissionMainCompleted = gameManager.mainMission.isComplete && !gameManager.mainMission.isRewarded;
		bool isMissionSubMission1Completed = gameManager.subMission1.isComplete && !gameManager.subMission1.isRewarded;
		bool isMissionSubMission2Completed = gameManager.subMission2.isComplete && !gameManager.subMission2.isRewarded;

		if (isMissionMainCompleted) {
			ComputeCurrency (CurrencyData.Type.Experience, stage.campaign.mission1.experience);
			ComputeCurrency (stage.campaign.mission1.prize.currency, stage.campaign.mission1.prize.quantity);
			ComputeBlueprints (stage.campaign.mission1.blueprintItem, stage.campaign.mission1.blueprintQuantity);

			progress.mission1Completed = true;
			AddMissionComplete (1);
		}
		if (isMissionSubMission1Completed) {
			ComputeCurrency (CurrencyData.Type.Experience, stage.campaign.mission2.experience);
			ComputeCurrency (stage.campaign.mission2.prize.currency, stage.campaign.mission2.prize.quantity);
			ComputeBlueprints (stage.campaign.mission2.blueprintItem, stage.campaign.mission2.blueprintQuantity);

			progress.mission2Completed = true;
			AddMissionComplete (2);
		}
		if (isMissionSubMission2Completed) {
			ComputeCurrency (CurrencyData.Type.Experience, stage.campaign.mission3.experience);
			ComputeCurrency (stage.campaign.mission3.prize.currency, stage.campaign.mission3.prize.quantity);
			ComputeBlueprints (stage.campaign.mission3.blueprintItem, stage.campaign.mission3.blueprintQuantity);

			progress.mission3Completed = true;
			AddMissionComplete (3);
		}

		// Each mission HUD gets exactly one outcome: reward rows (plus the complete animation
		// queued above), the already-rewarded animation, or the fail animation.
		if (isMissionMainCompleted) AddMissionRewardRow (stage.campaign.mission1);
		else if (gameManager.mainMission.isComplete) missionHUD1.PlayRewardedAnimation ();
		else missionHUD1.PlayFailAnimation ();

		if (isMissionSubMission1Completed) AddMissionRewardRow (stage.campaign.mission2);
		else if (gameManager.subMission1.isComplete) missionHUD2.PlayRewardedAnimation ();
		else missionHUD2.PlayFailAnimation ();

		if (isMissionSubMission2Completed) AddMissionRewardRow (stage.campaign.mission3);
		else if (gameManager.subMission2.isComplete) missionHUD3.PlayRewardedAnimation ();
		else missionHUD3.PlayFailAnimation ();

		// Money and gold picked up during play join the totals as "collected" rows; a zero amount
		// adds nothing.
		if (gameManager.money > 0) {
			ComputeCurrency (CurrencyData.Type.Money, gameManager.money);
			AddRewardRow (LanguageManager.Instance.GetTextValue ("RewardCollected"), new CurrencyPrice (CurrencyData.Type.Money, gameManager.money));
		}
		if (gameManager.gold > 0) {
			ComputeCurrency (CurrencyData.Type.Gold, gameManager.gold);
			AddRewardRow (LanguageManager.Instance.GetTextValue ("RewardCollected"), new CurrencyPrice (CurrencyData.Type.Gold, gameManager.gold));
		}

		// Slots are filled in the order money, gold, experience, skipping empty ones. For example,
		// no gold with 50 experience puts experience in slot two and hides slot three. Money keeps
		// slot one and is hidden when zero.
		totalCurrency1.price = new CurrencyPrice (CurrencyData.Type.Money, _totalMoney);
		if (_totalMoney == 0) totalCurrency1.gameObject.SetActive (false);

		if (_totalGold > 0) {
			totalCurrency2.price = new CurrencyPrice (CurrencyData.Type.Gold, _totalGold);
			if (_totalExp > 0) totalCurrency3.price = new CurrencyPrice (CurrencyData.Type.Experience, _totalExp);
			else totalCurrency3.gameObject.SetActive (false);
		} else if (_totalExp > 0) {
			totalCurrency2.price = new CurrencyPrice (CurrencyData.Type.Experience, _totalExp);
			totalCurrency3.gameObject.SetActive (false);
		} else {
			totalCurrency2.gameObject.SetActive (false);
			totalCurrency3.gameObject.SetActive (false);
		}
		totalRewardRoot.gameObject.SetActive (false);
		StartCoroutine (ShowTotalReward ());

		// Both buttons stay hidden until ShowTotalReward has granted the totals.
		videoButton.gameObject.SetActive (false);
		nextButton.gameObject.SetActive (false);
	}


	void OnEnable(){
		EventManager.instance.onVideoRewardSuccessEvent.AddListener (OnVideoRewardSuccessEvent);
	}
	void OnDisable(){
		EventManager.instance.onVideoRewardSuccessEvent.RemoveListener (OnVideoRewardSuccessEvent);
	}

	/// <summary>
	/// Experience is queued as a pending reward at once, while money and gold only add to totals
	/// that ShowTotalReward grants later; other currency types are ignored.
	/// </summary>
	void ComputeCurrency(CurrencyData.Type type, int quantity){
		switch (type) {
		case CurrencyData.Type.Money:
			_totalMoney += quantity;
			break;
		case CurrencyData.Type.Gold:
			_totalGold += quantity;
			break;
		case CurrencyData.Type.Experience:
			_totalExp += quantity;
			PlayerStats.instance.pendingRewards.Add (PlayerStats.PendingReward.CreateExperienceReward (quantity));
			break;
		}
	}
	/// <summary>
	/// A null item or a non-positive quantity is skipped; otherwise the blueprint is recorded for
	/// the analytics event and queued as a pending reward.
	/// </summary>
	void ComputeBlueprints(PlayerItemData item, int quantity){
		if (item != null && quantity > 0) {
			_totalBlueprints.Add (Blueprint.CreatePlayerItemBlueprint (item, quantity));
			PlayerStats.instance.pendingRewards.Add (PlayerStats.PendingReward.CreateBlueprintReward (item.ident, quantity));
		}
	}

	/// <summary>
	/// Runs after every queued reveal: it waits the accumulated delay plus 0.8 s and shows the
	/// totals. After another 0.5 s it reports the result, grants money and gold, saves and enables
	/// the buttons. The video button shows only when there is money or gold to double.
	/// </summary>
	IEnumerator ShowTotalReward (){
		_animationDelay += 0.8f;
		yield return new WaitForSeconds (_animationDelay);
		totalRewardRoot.gameObject.SetActive (true);

		yield return new WaitForSeconds (0.5f);

		int scraps = PlayerStats.instance.CalcScrapsFromBlueprintPendingRewards ();

		//DeltaDNA
		DeltaDNAManager.SendMissionCompletedEvent (new VirtualCurrency (_totalMoney, _totalGold, scraps, 0, _totalBlueprints));
		if (_regionCompleted == true) AppsFlyerManager.SendFinishRegionEvent (GameManager.instance.stage.campaign.region);
		
		CurrencyManager.instance.AddCurrency (CurrencyData.Type.Money, _totalMoney);
		CurrencyManager.instance.AddCurrency (CurrencyData.Type.Gold, _totalGold);
		//Refresh last pendingrewards, and the money and gold just granted
		PlayerStats.instance.Save (false);

		videoButton.gameObject.SetActive (_totalMoney > 0 || _totalGold > 0);

		nextButton.gameObject.SetActive (true);

		yield return null;
	}

	IEnumerator ShowRewardRow (RewardRow row){
		_animationDelay += 0.4f;
		yield return new WaitForSeconds (_animationDelay);
		row.gameObject.SetActive (true);
		yield return null;
	}

	IEnumerator ShowMissionComplete (SecondaryMissionHUD m){
		_animationDelay += 0.6f;
		yield return new WaitForSeconds (_animationDelay);
		m.PlayCompleteAnimation ();
		yield return null;
	}


	/// <summary>
	/// Rows are created hidden under rewardsContainer and revealed by ShowRewardRow, which receives
	/// the row through the string-named StartCoroutine.
	/// </summary>
	void AddRewardRow(string text, CurrencyPrice prize){
		RewardRow row = Instantiate (rewardRowPrefab).GetComponent<RewardRow> ();
		row.title.text = text;
		row.prize.price = prize;
		row.transform.SetParent (rewardsContainer, false);
		row.gameObject.SetActive (false);
		StartCoroutine ("ShowRewardRow", row);
	}

	void AddMissionComplete(int numMission){
		SecondaryMissionHUD missionHUD = null;
		switch (numMission) {
		case 1: missionHUD = missionHUD1;break;
		case 2: missionHUD = missionHUD2;break;
		case 3: missionHUD = missionHUD3;break;
		}
		StartCoroutine (ShowMissionComplete (missionHUD));
	}
	/// <summary>
	/// A mission can add up to two rows with the same mission text: one for a positive prize
	/// quantity and one for positive experience.
	/// </summary>
	void AddMissionRewardRow(StageMission mission){

		if (mission.prize.quantity > 0) {
			string text = mission.data.GetText (mission.arg1, mission.arg2, mission.argWeapon);
			AddRewardRow (text, mission.prize);
		}
		if (mission.experience > 0) {
			string text = mission.data.GetText (mission.arg1, mission.arg2, mission.argWeapon);
			CurrencyPrice prize = new CurrencyPrice (CurrencyData.Type.Experience, mission.experience);
			AddRewardRow (text, prize);
		}
	}

	/* Button events */
	public void OnClickButtonContinue(){
		// Sends the level-continue event only for region 1. An interstitial is requested only
		// while the video button still shows and the country tier allows it. Control then passes
		// to the pending rewards panel.
		StageData stage = GameManager.instance.stage;

		if (stage.campaign.region == 1) {
			DeltaDNAManager.SendFTUELevelContinue (stage.campaign.order);
		}
		if(videoButton.gameObject.activeInHierarchy && CountryTier.CanShowGameOverInterstitialBanner ()){
			AdInterstitialManager.instance.RequestInterstitial (AdInterstitialTarget.Static);
		}
		gameObject.SetActive (false);
		pendingRewards.gameObject.SetActive (true);
	}

	int _videoRequestID = -1;
	public void OnVideoButtonClicked(){
		_videoRequestID = VideoRewardManager.instance.RequestAndPlayVideo (true, DeltaDNAManager.AdReward.DoubleProfitsCampaign);
	}


	/// <summary>
	/// Handles only the video requested here. It finds the slots that show money and gold, then for
	/// each it adds a row, grants an extra amount equal to the current total and updates the slot;
	/// for example, 120 money becomes a 120 row and a total of 240. Resetting the delay makes the
	/// new rows appear after 0.4 s and 0.8 s.
	/// </summary>
	private void OnVideoRewardSuccessEvent(int requestID){
		if (_videoRequestID == requestID) {
			videoButton.gameObject.SetActive (false);
			_animationDelay = 0f;

			UICurrencyPrice moneyPrice = null;
			UICurrencyPrice goldPrice = null;

			List<UICurrencyPrice> totalPrices = new List<UICurrencyPrice> {
				totalCurrency1, totalCurrency2, totalCurrency3
			};
			foreach (UICurrencyPrice price in totalPrices) {
				if (price.price != null) {
					switch (price.price.currency) {
					case CurrencyData.Type.Money:
						moneyPrice = price;
						break;
					case CurrencyData.Type.Gold:
						goldPrice = price;
						break;
					default:
						break;
					}
				}
			}

			int totalExtraMoney = _totalMoney;
			int totalExtraGold = _totalGold;

			if (totalExtraMoney > 0) {
				this.AddRewardRow (LanguageManager.Instance.GetTextValue ("VideoDoublesProfit"), new CurrencyPrice (CurrencyData.Type.Money, totalExtraMoney));
				CurrencyManager.instance.AddCurrency (CurrencyData.Type.Money, totalExtraMoney);
				_totalMoney += totalExtraMoney;
				if (moneyPrice != null)
					moneyPrice.price.quantity = _totalMoney;
			}

			if (totalExtraGold > 0) {
				this.AddRewardRow (LanguageManager.Instance.GetTextValue ("VideoDoublesProfit"), new CurrencyPrice (CurrencyData.Type.Gold, totalExtraGold));
				CurrencyManager.instance.AddCurrency (CurrencyData.Type.Gold, totalExtraGold);
				_totalGold += totalExtraGold;
				if (goldPrice != null)
					goldPrice.price.quantity = _totalGold;
			}

			StartCoroutine (VideoRewardSuccessTotalRewardAnimation ());

			PlayerStats.instance.Save (false);

			DeltaDNAManager.SendAdSuccessEvent (DeltaDNAManager.AdType.VideoReward, DeltaDNAManager.AdReward.DoubleProfitsCampaign, new VirtualCurrency (totalExtraMoney, totalExtraGold, 0, 0, null));
		}
	}

	/// <summary>
	/// Hides the totals and the next button, then shows them again after 1 s with the updated
	/// quantities.
	/// </summary>
	IEnumerator VideoRewardSuccessTotalRewardAnimation (){
		totalRewardRoot.gameObject.SetActive (false);
		nextButton.gameObject.SetActive (false);
		yield return new WaitForSeconds (1f);
		totalRewardRoot.gameObject.SetActive (true);
		nextButton.gameObject.SetActive (true);
	}
}
