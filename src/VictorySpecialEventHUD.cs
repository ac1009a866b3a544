/*
 * Prepares special-event victory rewards. It turns the event's mystery rewards into pending
 * rewards and moves up to numPrizes of them, chosen at random, into the player's safe list. It
 * then sends an empty mission-completed analytics event, may request an interstitial, and shows
 * the pending rewards panel after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class VictorySpecialEventHUD : MonoBehaviour {

	public UIPendingRewards pendingRewards;

	void Start () {
		PlayerStats playerStats = PlayerStats.instance;
		StageData stage = GameManager.instance.stage;
		List<int> keys = new List<int> ();
		// Both lists are cleared first so rewards from an earlier event do not carry over.
		playerStats.safeMisteryPendingRewards.Clear ();
		PlayerStats.misteryPendingRewards.Clear ();
		for(int i = 0; i < stage.specialEvent.specialEvent.misteryRewards.Count;i++){
			keys.Add (i);
			Blueprint blueprint = stage.specialEvent.specialEvent.misteryRewards [i];
			if (blueprint.blueprintType == Blueprint.Type.Currency) {
				PlayerStats.misteryPendingRewards.Add (PlayerStats.PendingReward.CreateCurrencyReward (blueprint.currency, blueprint.quantity));
			} else if (blueprint.blueprintType == Blueprint.Type.PlayerItem) {
				PlayerStats.misteryPendingRewards.Add (PlayerStats.PendingReward.CreateBlueprintReward (blueprint.playerItem.ident, blueprint.quantity));
			}
		}

		// Capped at the number of rewards, so 5 prizes from 3 rewards gives 3 and keys[i] stays
		// within the shuffled list.
		int numPrizes = Mathf.Min (stage.specialEvent.numPrizes, stage.specialEvent.specialEvent.misteryRewards.Count);

		// Shuffled indices pick numPrizes distinct rewards with no repeats.
		keys.Shuffle ();

		for (int i = 0; i<numPrizes; i++) {
			playerStats.safeMisteryPendingRewards.Add (PlayerStats.misteryPendingRewards[keys[i]]);
		}
			
		//DeltaDNA
		DeltaDNAManager.SendMissionCompletedEvent (new VirtualCurrency (0, 0, 0, 0, null));

		if (CountryTier.CanShowGameOverInterstitialBanner ()) {
			AdInterstitialManager.instance.RequestInterstitial (AdInterstitialTarget.Static);
		}

		StartCoroutine (PendingRewardsCoroutine ());
	}

	IEnumerator PendingRewardsCoroutine (){
		yield return new WaitForSeconds (1f);
		pendingRewards.gameObject.SetActive (true);
	}
}
