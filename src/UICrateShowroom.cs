/*
 * Shows the details of one crate type and sells it. UpdatePanel runs on each enable and fills in
 * the name, preview, a localized list of the rarities the crate contains, the buy button's text
 * and price (zero while a free crate is available) and the loot scroll. OnBuyCrate resets the free
 * timer when the shown price was zero, loots the crate into pending rewards, saves, reports, and
 * pushes the opening menu for the same type. A video reward path loots a single blueprint, but
 * UpdateVideoButton hides every video control each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICrateShowroom : MonoBehaviour
{
	public ScrollRectBlueprintShowRoom scroll;
	public UIBlueprint blueprintPrefab;
	public CrateData.Type crateType;
	public UICrateOpening crateOpening;
	public Text crateName;
	public Text textNumBlueprints;
	public Text textRarity;
	public Image cratePreview;
	public UIFormButton buyButton;
	public UIFormButton videoButton;
	public Text videoButtonFooterText;
	public Text orText;
	public Transform nextVideo;
	public Text nextVideoFooterText;

	/// <summary>
	/// Set by UpdatePanel when the shown price is zero and read by OnBuyCrate, so a purchase
	/// follows the price that was last displayed.
	/// </summary>
	private bool _freeCrate;

	// Video reward
	private int _videoRequestID = -1;

	private void OnEnable()
	{
		EventManager.instance.onVideoRewardSuccessEvent.AddListener(OnVideoRewardSuccessEvent);

		UpdatePanel();
	}
	
	private void OnDisable()
	{
		EventManager.instance.onVideoRewardSuccessEvent.RemoveListener(OnVideoRewardSuccessEvent);
	}
	
	public void UpdatePanel()
	{
		CrateData crate = InventoryData.instance.GetCrateByType (crateType);

		// An unknown crate type leaves the panel unchanged.
		if (crate != null)
		{
			cratePreview.sprite = crate.sprite;

			crateName.text = crate.GetLocalizedName();
			crateName.color = crate.textColor;

			// Blueprints
			List<RarityData> rarities = new List<RarityData>();
			if (crate.maxRarityLoot == RarityData.Type.Legendary)
			{
				rarities.Add (InventoryData.instance.GetRarityByType(RarityData.Type.Legendary));
			}
			if ((int)RarityData.Type.Epic >= (int)crate.minRarityLoot &&
				(int)RarityData.Type.Epic <= (int)crate.maxRarityLoot)
			{
				rarities.Add (InventoryData.instance.GetRarityByType(RarityData.Type.Epic));
			}
			if ((int)RarityData.Type.Rare >= (int)crate.minRarityLoot &&
				(int)RarityData.Type.Rare <= (int)crate.maxRarityLoot)
			{
				rarities.Add (InventoryData.instance.GetRarityByType(RarityData.Type.Rare));
			}
			if (crate.minRarityLoot == RarityData.Type.Common)
			{
				rarities.Add (InventoryData.instance.GetRarityByType(RarityData.Type.Common));
			}

			string rarityString = SmartLocalization.LanguageManager.Instance.GetTextValue("CrateRarityContains");
			if (rarities.Count == 1)
			{
				RarityData rarity = rarities[0];
				string value = ColorConverter.TagStringWithColor(rarity.GetLocalizedName(), rarity.color);
				rarityString = string.Format(rarityString, value);
			}
			else if (rarities.Count > 1)
			{
				// The first name goes in as is, middle names after ", ", and the last after the
				// localized "And". Three rarities read "A, B And C". With none, the raw format
				// string stays unformatted.
				string value = string.Empty;
				for (int i=0; i < rarities.Count; i++)
				{
					RarityData rarity = rarities[i];
					string s = ColorConverter.TagStringWithColor(rarity.GetLocalizedName(), rarity.color);
					if (i == 0)
					{
						value += s;
					}
					else if (i == rarities.Count-1)
					{
						value += string.Format(" {0} {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("And"), s);
					}
					else
					{
						value = value + ", " + s;
					}
				}
				rarityString = string.Format(rarityString, value);
			}
			textRarity.text = rarityString;

			// Buy button
			string count = string.Format("<size={0}>{1}</size>", Mathf.CeilToInt(videoButtonFooterText.fontSize * 1.2f), ColorConverter.TagStringWithColor(crate.numBlueprints.ToString(), Color.yellow));
			string buttonText = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("CrateBuy"), count);
			buyButton.SetButtonText(buttonText);

			CurrencyPrice price;
			if (crate.IsFreeCrateAvailable())
			{
				// A free crate keeps its currency type but with a quantity of zero.
				price = new CurrencyPrice(crate.price.currency, 0);
			}
			else
			{
				price = crate.price;
			}
			buyButton.SetPrice(price);
			_freeCrate = price.quantity == 0;

			UpdateVideoButton();

			// Loot
			CrateLoot loot = new CrateLoot(crate);
			scroll.ResetItems(loot.GetAvailableItemList());
		}
	}

	private void Update()
	{
		UpdateVideoButton();
	}

	private void UpdateVideoButton()
	{
		// This is always false, so every video control stays hidden; Update repeats this every
		// frame.
		bool isVideoButtonVisible = false;
		videoButton.gameObject.SetActive(isVideoButtonVisible);
		nextVideo.gameObject.SetActive(isVideoButtonVisible);
		orText.gameObject.SetActive(isVideoButtonVisible);

		videoButtonFooterText.gameObject.SetActive(isVideoButtonVisible);
		nextVideoFooterText.gameObject.SetActive(isVideoButtonVisible);
	}

	public void OnBuyCrate()
	{
		PlayerStats stats = PlayerStats.instance;

		// Get crate and rewards
		CrateData crate = InventoryData.instance.GetCrateByType(crateType);

		// Reset time for next free crate if this one was free
		if (_freeCrate)
		{
			// The free-crate timer is reset before looting, and only when the displayed price was
			// zero.
			crate.ResetTimeForNextFreeCrate();
		}

		List<Blueprint> blueprints = crate.LootCrate();
		for (int i=0; i < blueprints.Count; i++)
		{
			Blueprint blueprint = blueprints[i];
			stats.pendingRewards.Add(PlayerStats.PendingReward.CreateBlueprintReward(blueprint.playerItem.ident, blueprint.quantity));
		}

		PlayerStats.showWarehouseTutorial = false;
		PlayerStats.showPremiumCrateTutorial = false;
		stats.Save();
		
		// Send crate opening DeltaDNA event
		DeltaDNAManager.SendCrateOpeningEvent(crateType, new VirtualCurrency(0, 0, 0, 0, blueprints), _freeCrate ? new VirtualCurrency() : crate.price.GetDeltaDNAVirtualCurrency(), false);

		// Show animation
		crateOpening.crateType = crateType;
		// The opening view is given this crate type before it is pushed, because it spawns the
		// prefab for that type when enabled.
		MenuManager.instance.Push (MenuManager.Type.WarehouseCrateOpening);
	}

	public void OnPlayVideoButtonClick()
	{
		_videoRequestID = VideoRewardManager.instance.RequestAndPlayVideo(true, DeltaDNAManager.AdReward.ClassicCrateBlueprints);
	}

	private void OnVideoRewardSuccessEvent(int requestID)
	{
		// Only the video this showroom requested is rewarded.
		if (_videoRequestID == requestID)
		{
			PlayerStats.instance.AddVideoCrateOpening(crateType);

			CrateData crate = InventoryData.instance.GetCrateByType(crateType);
			// Recording the opening and resetting the video timer happen before the loot, which is
			// a single blueprint rather than a full crate.
			crate.ResetTimeForNextVideoCrate();

			UpdateVideoButton();

			CrateLoot loot = new CrateLoot(crate);
			Blueprint blueprint = loot.lootBlueprint();
			PlayerStats.PendingReward pendingReward = PlayerStats.PendingReward.CreateBlueprintReward(blueprint.playerItem.ident, blueprint.quantity);
			PlayerStats.instance.pendingRewards.Add(pendingReward);
			PlayerStats.instance.Save();
			
			// Send DeltaDNA event
			DeltaDNAManager.SendAdSuccessEvent(DeltaDNAManager.AdType.VideoReward, DeltaDNAManager.AdReward.ClassicCrateBlueprints, new VirtualCurrency(0, 0, 0, 0, new List<Blueprint>{blueprint}));
			DeltaDNAManager.SendFreeBlueprintEvent(blueprint);

			// The reward goes straight to the pending-rewards view, with no crate-opening
			// animation.
			UIPendingRewards.instance.gameObject.SetActive(true);
		}
	}
}
