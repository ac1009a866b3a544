/*
 * Drives the timed crate conveyor belt. It shows the next three crates plus a countdown and slider
 * for the first one, and lets the player open that crate free once the timer runs out or pay its
 * price before then. A paid open goes through CurrencyManager, which calls back DidSpend; both the
 * free and the paid path end in ConsumeCrate. ConsumeCrate loots the crate into pending rewards,
 * advances the belt, saves and pushes the crate-opening menu. A video reward halves the remaining
 * time, and a 2.5-second coroutine counts the displayed time down from the old value to the new
 * one through a flag that Update reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICrateConveyorBelt : MonoBehaviour, ICurrencySpender
{
	public Transform	container1;
	public Transform	container2;
	public Transform	container3;

	public Transform		rootPrompt;
	public Transform 		freePrompt;
	public Transform		payPrompt;
	public UICurrencyPrice	payPrice;
	public Transform		remainingRoot;
	public Transform		remainingAdditive;
	public Text				remainingText;
	public Transform		arrowsAdditive;
	public Transform		getItNowButton;

	public UICrateOpening	crateOpening;
	
	public Slider			slider;

	/// <summary>
	/// This flag stops OnEnable from rebuilding the containers before Start has built them the
	/// first time; later enables rebuild them.
	/// </summary>
	private bool			_initialized;

	/// <summary>
	/// While set, Update shows _cutHalfAnimationRemainingTime instead of the real remaining time.
	/// </summary>
	private bool			_useCutHalfAnimationRemainingTime;
	private TimeSpan		_cutHalfAnimationRemainingTime;

	// Video reward
	private int			_videoRequestID = -1;

	private void Start()
	{
		UpdateContainers();
		_initialized = true;
	}

	private void OnEnable()
	{
		EventManager.instance.onVideoRewardSuccessEvent.AddListener(OnVideoRewardSuccessEvent);

		if (_initialized)
		{
			UpdateContainers();
		}

		// The prompt starts closed on every enable.
		rootPrompt.gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		EventManager.instance.onVideoRewardSuccessEvent.RemoveListener(OnVideoRewardSuccessEvent);

		// Disabling stops the halving animation, so show the real remaining time again.
		_useCutHalfAnimationRemainingTime = false;
		remainingAdditive.gameObject.SetActive(false);
		arrowsAdditive.gameObject.SetActive(false);
	}

	private void Update()
	{
		PlayerStats stats = PlayerStats.instance;

		CrateData.CrateConveyorBeltTimeSequence nextConveyorBelt = stats.GetNextCrateConveyorBelt(0);
		TimeSpan remainingTime;
		if (_useCutHalfAnimationRemainingTime)
		{
			remainingTime = _cutHalfAnimationRemainingTime;
		}
		else
		{
			remainingTime = stats.GetRemainingTimeForNextCrateConveyorBelt();
		}
		// A positive remaining time means the crate is still waiting, so the pay prompt and the
		// countdown show.
		if (remainingTime.TotalSeconds > 0)
		{
			freePrompt.gameObject.SetActive(false);
			payPrompt.gameObject.SetActive(true);
			remainingRoot.gameObject.SetActive(true);
			getItNowButton.gameObject.SetActive(false);
			// Rebuilding the span from hours, minutes and seconds drops days and fractions: 1 day
			// 02:03:04.5 displays as 02:03:04.
			TimeSpan timeShow = new TimeSpan(remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
			remainingText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Next") + "\n" + timeShow.ToString();

			if (nextConveyorBelt.intervalInMinutes > 0)
			{
				// The slider shows the fraction of the interval still remaining, so 30 minutes
				// left of a 120-minute interval gives 0.25. An interval of zero or less leaves the
				// slider at 0.
				slider.value = (float)remainingTime.TotalMinutes / nextConveyorBelt.intervalInMinutes;
			}
			else
			{
				slider.value = 0;
			}
		}
		else
		{
			freePrompt.gameObject.SetActive(true);
			payPrompt.gameObject.SetActive(false);
			remainingRoot.gameObject.SetActive(false);
			getItNowButton.gameObject.SetActive(true);
			slider.value = 0;
		}
	}
	
	private void UpdateContainers()
	{
		InventoryData inventory = InventoryData.instance;
		PlayerStats stats = PlayerStats.instance;

		Transform[] roots = new Transform[] {container1, container2, container3};

		// There are three fixed slots, and slot i shows belt entry i, so slot 0 is the next crate
		// to open.
		for (int i=0; i < 3; i++)
		{
			Transform root = roots [i];
			CrateData.Type type = stats.GetNextCrateConveyorBelt (i).crate;
			CrateData crate = inventory.GetCrateByType(type);

			// Instantiate prefab replacing the previous one
			root.DestroyChildren();
			GameObject.Instantiate(crate.conveyorBelt, root);

			// Set price automatically for first one, manually for others
			if (i == 0)
			{
				// Only the first crate's price is shown, because only that crate can be bought.
				payPrice.price = crate.conveyorBeltPrice;
			}
		}
	}

	private CrateData GetCrateData()
	{
		return InventoryData.instance.GetCrateByType(PlayerStats.instance.GetNextCrateConveyorBelt(0).crate);
	}

	private bool IsCrateTimeElapsed()
	{
		// Zero or negative remaining time means the crate is free.
		return PlayerStats.instance.GetRemainingTimeForNextCrateConveyorBelt().TotalSeconds <= 0;
	}

	private void ConsumeCrate(bool isFreeCrate)
	{
		// Opening any crate turns off the warehouse tutorial flag.
		PlayerStats.showWarehouseTutorial = false;

		PlayerStats stats = PlayerStats.instance;

		// Get crate and rewards
		CrateData crate = GetCrateData();
		List<Blueprint> blueprints = crate.LootCrate();
		for (int i=0; i < blueprints.Count; i++)
		{
			Blueprint blueprint = blueprints[i];
			stats.pendingRewards.Add(PlayerStats.PendingReward.CreateBlueprintReward(blueprint.playerItem.ident, blueprint.quantity));
		}

		// The belt advances after looting, so the crate used for rewards and reporting is the one
		// that was at the front.
		stats.UseNextCrateConveyorBelt();
		stats.Save();

		// Send crate opening DeltaDNA event
		DeltaDNAManager.SendFTUE("Tutorial_Crate_Clasic_Open_Free");
		// A free open reports an empty VirtualCurrency as its cost, and a paid one reports the
		// belt price.
		DeltaDNAManager.SendCrateOpeningEvent(crate.type, new VirtualCurrency(0, 0, 0, 0, blueprints), isFreeCrate ? new VirtualCurrency() : crate.conveyorBeltPrice.GetDeltaDNAVirtualCurrency(), false);

		// Show animation
		crateOpening.crateType = crate.type;
		MenuManager.instance.Push (MenuManager.Type.WarehouseCrateOpening);
	}

	public void OnPromptButtonClicked()
	{
		if (IsCrateTimeElapsed())
		{
			// Free crate
			ConsumeCrate(true);
			rootPrompt.gameObject.SetActive(false);
		}
		else
		{
			CrateData crate = GetCrateData();
			// When SpendCurrency returns false, only a sound plays. Consumption is left to
			// DidSpend.
			if (!CurrencyManager.instance.SpendCurrency(this, crate.conveyorBeltPrice.currency, crate.conveyorBeltPrice.quantity))
			{
				AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipUIButtonOpen);
			}
		}
	}

	public void OnCrateButtonClicked()
	{
		if (IsCrateTimeElapsed())
		{
			// Free crate
			ConsumeCrate(true);
			rootPrompt.gameObject.SetActive(false);
		}
		else
		{
			// Before the timer runs out, a click on the crate only toggles the prompt.
			rootPrompt.gameObject.SetActive(!rootPrompt.gameObject.activeSelf);
		}
	}

	public void OnHalfTimeButtonClicked()
	{
		// The request id is kept so that only this video's success event applies here.
		_videoRequestID = VideoRewardManager.instance.RequestAndPlayVideo(true, DeltaDNAManager.AdReward.CutHalfCrateTime);
	}

	private void OnVideoRewardSuccessEvent(int requestID)
	{
		if (_videoRequestID == requestID)
		{
			PlayerStats stats = PlayerStats.instance;
			// Old remaining time
			TimeSpan remainingTimeOld = stats.GetRemainingTimeForNextCrateConveyorBelt();
			// Cut half the remaining time
			stats.CutRemainingTimeForNextCrateConveyorBeltByHalf();
			// New remaining time
			TimeSpan remainingTimeCutByHalf = stats.GetRemainingTimeForNextCrateConveyorBelt();

			StartCoroutine(VideoRewardSuccessTotalRewardAnimation(remainingTimeOld, remainingTimeCutByHalf));
			// The halved time is saved right away; the coroutine only changes what is displayed.
			PlayerStats.instance.Save();

			// Send DeltaDNA event
			DeltaDNAManager.SendAdSuccessEvent(DeltaDNAManager.AdType.VideoReward, DeltaDNAManager.AdReward.CutHalfCrateTime);
		}
	}

	private IEnumerator VideoRewardSuccessTotalRewardAnimation(TimeSpan remainingTimeStart, TimeSpan remainingTimeEnd)
	{
		_useCutHalfAnimationRemainingTime = true;

		remainingAdditive.gameObject.SetActive(true);
		arrowsAdditive.gameObject.SetActive(true);

		PlayerStats stats = PlayerStats.instance;

		// The speed is the gap divided by 2.5, so any gap closes in about 2.5 seconds; 1200
		// seconds shrink at 480 per second. A zero gap skips the loop.
		float secondsToAdd = (float)(remainingTimeStart - remainingTimeEnd).TotalSeconds;
		float speed = secondsToAdd / 2.5f; // 2.5 secs to complete animation
		while (secondsToAdd > 0)
		{
			secondsToAdd = Mathf.Max(0, secondsToAdd - speed * Time.deltaTime);
			// Each frame shows the live remaining time plus the unplayed part of the gap,
			// truncated to whole seconds.
			_cutHalfAnimationRemainingTime = stats.GetRemainingTimeForNextCrateConveyorBelt() + new TimeSpan(0, 0, (int)secondsToAdd); 

			yield return null;
		}

		remainingAdditive.gameObject.SetActive(false);
		arrowsAdditive.gameObject.SetActive(false);

		// Clearing the flag sends Update back to the real time. OnDisable clears it too, because
		// disabling stops the coroutine before it reaches this line.
		_useCutHalfAnimationRemainingTime = false;
	}

	public void DidSpend (bool success)
	{
		// A failed spend opens nothing.
		if (success)
		{
			// Paid crate
			ConsumeCrate(false);
		}
	}
}
