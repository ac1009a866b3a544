/*
 * A card for one blueprint, either a player item or a currency amount, shown openly with a price
 * or hidden as a secret awaiting discovery. Setting blueprint marks the card dirty, and the next
 * Update redraws it once through UpdateInfo. UpdateInfo picks text, image and rarity style, then
 * refreshes the footer, upgrade arrow and multi-blueprint badge. Discovery starts from the
 * transition button, which may first charge the discover price, or from this card's successful
 * rewarded video. It plays the discover trigger and raises onBlueprintDiscovered, and
 * RunDiscoverAnimation then plays timed reveal steps. Pointer handlers give a press-and-release
 * scale tween.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;
using SmartLocalization;

public class UIBlueprint : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	private Blueprint _blueprint;

	public Text itemType;
	public Text itemName;
	public Image itemImage;
	public Image headerBackgroundImage;
	public Image backgroundImage;
	public Image glowBackground;
	public RawImage effectsRawImage;
	public Transform rarityRoot;
	public Image rarityGlowImage;
	public Text rarityText;
	public Transform upgradeArrow;
	public Transform claimedRoot;
	public Transform soldOutRoot;
	public Transform maxReachedRoot;
	public UICurrencyPrice maxReachedScrapCurrencyPrice;
	public UIFormButton videoButton;

	[Header("Discover")]
	public Animator animator;
	public Transform transitionRoot;
	public Transform transitionBackgroundMask;
	public Transform transitionFadeInAnimation;
	public Transform transitionScaleAnimation;
	public Button transitionButton;
	public Image glowFrame;
	public Image glowBar;
	public Transform discoverPriceRoot;
	public UICurrencyPrice discoverPrice;
	public Transform touchReceiver;

	[Header("Multi blueprint")]
	public int numBlueprints;
	public Transform multiBlueprintInfoRoot;
	public Transform multiBlueprintBackgroundRoot;
	public Image[] multiBlueprintBackgroundImages;
	public Text multiBlueprintNumText;

	[Header("Footer")]
	public Transform footerRoot;
	public Transform footerInfoRoot;
	public Transform footerPriceRoot;
	public Image footerInfoIconBlueprint;
	public Image footerInfoIconCurrency;
	public Text footerInfoText;
	public UICurrencyPrice currencyPrice;
	private CurrencyPrice _price;

	[Header("Rarity")]
	public UIBlueprintRarityColor rarityCurrencyColor;
	public UIBlueprintRarityColor rarityCommonColor;
	public UIBlueprintRarityColor rarityRareColor;
	public UIBlueprintRarityColor rarityEpicColor;
	public UIBlueprintRarityColor rarityLegendaryColor;
	/// <summary>
	/// Holds the style picked by SetRarityColor or SetCurrencyColor. Effects, glow colours and the
	/// discover sound all read from it, so one of those must run before Discover.
	/// </summary>
	private UIBlueprintRarityColor _rarityColor;

	/// <summary>
	/// Both tweens are created paused with auto-kill off in Start, so each press and release can
	/// restart them instead of building new ones.
	/// </summary>
	private DG.Tweening.Tweener _scaleUp;
	private DG.Tweening.Tweener _scaleDown;
	/// <summary>
	/// Set by the blueprint setter and ConvertToSecret. Update redraws once and UpdateInfo clears
	/// it.
	/// </summary>
	private bool _dirty = true;
	/// <summary>
	/// Scale while pressed. The touch receiver is scaled by the inverse, about 1.18 for 0.85, to
	/// offset the pressed scale.
	/// </summary>
	private float _touchScale = 0.85f;

	private bool _isSecret;
	private bool _showScrapsForTutorial;

	/// <summary>
	/// A value of -1 means no request is pending. Only a reward event carrying this id triggers
	/// discovery, so other cards' videos are ignored.
	/// </summary>
	private int _videoRequestID = -1;

	public Blueprint blueprint
	{
		get { return _blueprint; }
		set { _blueprint = value; _dirty = true; } 
	}

	public CurrencyPrice price
	{
		get { return _price; }
		// Unlike the blueprint setter, which waits for Update, setting the price redraws the
		// footer immediately.
		set { _price = value; UpdateFooter(); }
	}

	[System.Serializable]
	public class UIBlueprintRarityColor
	{
		public Material backgroundMaterial;
		public Material backgroundAdditiveMaterial;
		public Color glowColor;
		public Transform effectsPrefab;
		public RenderTexture effectsRenderTexture;
		public Transform discoverEffectsPrefab;

		public AudioClip discoverAudioClip;
	}

	private void Start()
	{
		_scaleUp = transform.DOScale(Vector3.one, 0.25f).SetAutoKill(false).Pause();
		_scaleDown = transform.DOScale(Vector3.one * _touchScale, 0.25f).SetAutoKill(false).Pause();

		// Rarity and discover price stay hidden until ShowRarity or SetDiscoverPrice turns them
		// on.
		rarityRoot.gameObject.SetActive(false);
		discoverPriceRoot.gameObject.SetActive(false);

		UpdateInfo();
	}

	private void OnEnable()
	{
		EventManager.instance.onVideoRewardSuccessEvent.AddListener(OnVideoRewardSuccessEvent);
	}

	private void OnDisable()
	{
		EventManager.instance.onVideoRewardSuccessEvent.RemoveListener(OnVideoRewardSuccessEvent);
	}

	private void Update()
	{
		if(_dirty)
		{
			UpdateInfo();
		}
	}

	private void UpdateInfo()
	{
		// Update text and image
		if(_blueprint != null)
		{
			switch(_blueprint.blueprintType)
			{
			case Blueprint.Type.PlayerItem:
				itemName.text = blueprint.playerItem.GetLocalizedName();
				itemType.text = blueprint.playerItem.GetItemTypeLocalizedName();
				itemImage.sprite = blueprint.playerItem.cardSprite;
				itemImage.material = blueprint.playerItem.cardMaterial;
				SetRarityColor(_blueprint.playerItem.rarity);
				footerInfoIconBlueprint.gameObject.SetActive(true);
				footerInfoIconCurrency.gameObject.SetActive(false);
				// Only the player-item branch sets numBlueprints. A currency card keeps the value
				// it already had.
				numBlueprints = blueprint.quantity;
				break;
			
			case Blueprint.Type.Currency:
				CurrencyData currency = InventoryData.instance.GetCurrencyByType(blueprint.currency);
				itemName.text = blueprint.quantity.ToString();
				itemType.text = currency.GetLocalizedName();
				itemImage.sprite = currency.icon;
				itemImage.material = null;
				SetCurrencyColor();
				footerInfoIconBlueprint.gameObject.SetActive(false);
				footerInfoIconCurrency.gameObject.SetActive(true);
				break;
			}

			UpdateFooter();
			UpdateUpgradeArrow();

			multiBlueprintNumText.text = numBlueprints.ToString();

			if(_isSecret)
			{
				// Secret cards hide the multi badge. RunDiscoverAnimation shows it again when the
				// card is revealed.
				animator.SetTrigger("secret");
				multiBlueprintBackgroundRoot.gameObject.SetActive(false);
				multiBlueprintInfoRoot.gameObject.SetActive(false);
			}
			else
			{
				animator.SetTrigger("idle");
				multiBlueprintBackgroundRoot.gameObject.SetActive(numBlueprints > 1);
				multiBlueprintInfoRoot.gameObject.SetActive(numBlueprints > 1);
			}
		}

		_dirty = false;
	}

	private bool IsPriceValid()
	{
		return !(_price == null);
	}

	private void UpdateFooter()
	{
		// The branches are checked in order. An open card with a price shows the price. A secret
		// card shows progress text and no price. A tutorial card shows an empty footer. Anything
		// else hides the footer.
		if(!_isSecret && IsPriceValid())
		{
			currencyPrice.price = _price;
			footerRoot.gameObject.SetActive(true);
			footerPriceRoot.gameObject.SetActive(true);
			footerInfoRoot.gameObject.SetActive(false);
		}
		else if(_isSecret)
		{
			footerRoot.gameObject.SetActive(true);
			footerPriceRoot.gameObject.SetActive(false);
			footerInfoRoot.gameObject.SetActive(false);

			if(_blueprint.blueprintType == Blueprint.Type.PlayerItem)
			{
				// Scraps or blueprints found.
				rarityGlowImage.color = _rarityColor.glowColor;
				rarityText.text = InventoryData.instance.GetRarityByType(blueprint.playerItem.rarity).GetLocalizedName();
		
				PlayerStats.PlayerItemProgress progress = blueprint.playerItem.GetProgress();
				int blueprintsFoundRequired = progress.GetUpgradeBlueprintsRequired();
				int blueprintsFound = progress.blueprintsCollected;
				// For example, with 10 required, 4 collected and 3 on this card, the total is 7
				// and the text reports 3 left.
				int blueprintsFoundTotal = blueprintsFound + numBlueprints;
				int remainingScrapsToMaxUpgrade = progress.item.GetRemainingBlueprintsForMaxUpgrade();

				// No text is shown once the item needs no more blueprints, or when this blueprint
				// is set to collect scraps.
				if(remainingScrapsToMaxUpgrade == 0 || _blueprint.forceCollectScaps)
				{
					footerInfoText.text = string.Empty;
					footerInfoIconBlueprint.gameObject.SetActive(false);
				}
				else
				if(blueprintsFoundRequired > blueprintsFoundTotal)
				{
					string textKey = progress.locked ? "BlueprintsDiscoverLeftToUnlock" : "BlueprintsDiscoverLeftToUpgrade";

					// The count is drawn at 1.2 times the text's maximum size, for example 36 when
					// the maximum is 30.
					int sizeSmall = Mathf.FloorToInt(footerInfoText.resizeTextMaxSize * 1.2f);
					string blueprintsLeftText = string.Format("<color=white><size={0}>{1}</size></color>", sizeSmall, blueprintsFoundRequired - blueprintsFoundTotal);

					footerInfoText.text = string.Format(LanguageManager.Instance.GetTextValue(textKey), blueprintsLeftText);
				}
				else
				if(progress.locked)
				{
					footerInfoText.text = LanguageManager.Instance.GetTextValue("BlueprintsUnlocked");
				}
				else
				{
					footerInfoText.text = LanguageManager.Instance.GetTextValue("BlueprintsReadyForUpgrade");
				}
			}
			else
			{
				footerInfoText.text = string.Empty;
			}
		}
		else if(_showScrapsForTutorial)
		{
			footerRoot.gameObject.SetActive(true);
			footerPriceRoot.gameObject.SetActive(false);
			footerInfoRoot.gameObject.SetActive(false);
		}
		else
		{
			footerRoot.gameObject.SetActive(false);
		}
	}

	private void UpdateUpgradeArrow()
	{
		// The arrow appears only on a secret player-item card without a price, when this find
		// would reach an upgrade for an unlocked item below max level. For example, 8 collected
		// plus 2 found against 10 required shows it.
		if(_isSecret && !IsPriceValid() && _blueprint.blueprintType == Blueprint.Type.PlayerItem)
		{
			PlayerStats.PlayerItemProgress progress = blueprint.playerItem.GetProgress();
			int blueprintsFoundRequired = progress.GetUpgradeBlueprintsRequired();
			int blueprintsFoundTotal = progress.blueprintsCollected + numBlueprints;
			if(!progress.locked && progress.level < progress.item.maxLevel && blueprintsFoundTotal >= blueprintsFoundRequired)
			{
				upgradeArrow.gameObject.SetActive(true);
			}
			else
			{
				upgradeArrow.gameObject.SetActive(false);		
			}
		}
		else
		{
			upgradeArrow.gameObject.SetActive(false);
		}
	}

	private void UpdateEffects()
	{
		backgroundImage.material = _rarityColor.backgroundMaterial;
		for(int i = 0; i < multiBlueprintBackgroundImages.Length; ++i)
		{
			multiBlueprintBackgroundImages[i].material = _rarityColor.backgroundMaterial;
		}

		glowFrame.color = _rarityColor.glowColor;
		glowBar.color = _rarityColor.glowColor;

		glowBackground.material = _rarityColor.backgroundAdditiveMaterial;
		if(_rarityColor.effectsPrefab != null && _rarityColor.effectsRenderTexture != null)
		{
			// The effects prefab is only instantiated when nothing with its tag exists yet, so
			// cards of the same rarity share one instance rendering into the render texture.
			if(GameObject.FindGameObjectWithTag(_rarityColor.effectsPrefab.tag) == null)
			{
				Instantiate(_rarityColor.effectsPrefab);
			}

			effectsRawImage.texture = _rarityColor.effectsRenderTexture;
			effectsRawImage.gameObject.SetActive(true);
		}
		else
		{
			effectsRawImage.texture = null;
			effectsRawImage.gameObject.SetActive(false);
		}
	}

	public void SetCurrencyColor()
	{
		_rarityColor = rarityCurrencyColor;
		UpdateEffects();
	}

	public void SetRarityColor(RarityData.Type rarity)
	{
		// Any rarity other than Legendary, Epic or Rare gets the common style.
		switch(rarity)
		{
		case RarityData.Type.Legendary:
			_rarityColor = rarityLegendaryColor;
			break;
		
		case RarityData.Type.Epic:
			_rarityColor = rarityEpicColor;
			break;
		
		case RarityData.Type.Rare:
			_rarityColor = rarityRareColor;
			break;
		
		default:
			_rarityColor = rarityCommonColor;
			break;
		}
			
		UpdateEffects();
	}

	public void SetClaimed(bool claimed)
	{
		claimedRoot.gameObject.SetActive(claimed);
	}

	public void SetSoldOut(bool soldOut)
	{
		soldOutRoot.gameObject.SetActive(soldOut);
	}

	public void SetDiscoverPrice(CurrencyPrice price)
	{
		discoverPriceRoot.gameObject.SetActive(true);
		discoverPrice.price = price;
	}

	public void ShowScrapsForTutorial(int quantity)
	{
		_showScrapsForTutorial = true;
		SetScrap(true, quantity);
	}

	public void ShowVideoButton(bool show)
	{
		videoButton.gameObject.SetActive(show);
	}

	private void SetScrap(bool scrap, int quantity = 0)
	{
		maxReachedRoot.gameObject.SetActive(scrap);
		// The scrap price is written even when the panel is being hidden, so a later show displays
		// the given quantity.
		maxReachedScrapCurrencyPrice.price = new CurrencyPrice(CurrencyData.Type.Scrap, quantity);
	}

	#region Events

	// Called from Transition Root (button)
	public void OnButtonClicked()
	{
		// Payment is required only while the discover price is visible, which SetDiscoverPrice
		// turns on.
		bool needsToSpendCurrency = discoverPriceRoot.gameObject.activeInHierarchy;

		if(needsToSpendCurrency)
		{
			CurrencyPrice price = discoverPrice.price;
			if(price != null)
			{
				if( CurrencyManager.instance.IsEnoughCurrencyAvailable(price.currency, price.quantity) )
				{
					CurrencyManager.instance.SpendCurrency(price.currency, price.quantity);

					// Set this info so we can send it when discovering is succesful
					blueprint.discoveringSpent = new CurrencyPrice(price.currency, price.quantity);
				}
				else
				{
					EventManager.instance.onNotEnoughCurrencyToDiscoverBlueprint.Invoke(price);
					// Without enough currency the card stays undiscovered and listeners are told
					// which price failed.
					return;
				}
			}
		}

		// Also reached with no payment when the price root is hidden or the price is null.
		Discover();
	}

	// Called from video button
	public void OnVideoButtonClicked()
	{
		_videoRequestID = VideoRewardManager.instance.RequestAndPlayVideo(true, DeltaDNAManager.AdReward.DiscoverMisteryReward);
	}

	private void OnVideoRewardSuccessEvent(int requestID)
	{
		if(_videoRequestID == requestID)
		{
			videoButton.gameObject.SetActive(false);
			Discover();

			// Analytics receive zero currency together with the discovered blueprint as the
			// reward.
			DeltaDNAManager.SendAdSuccessEvent(DeltaDNAManager.AdType.VideoReward, DeltaDNAManager.AdReward.DiscoverMisteryReward, new VirtualCurrency(0, 0, 0, 0, new List<Blueprint>(){blueprint}));
		}
	}

	public void Discover()
	{
		AudioManager.instance.guiSource.PlayOneShot(_rarityColor.discoverAudioClip);

		animator.SetTrigger("discover");

		// The footer and arrow are redrawn now so the revealed state shows the progress text and
		// arrow for the secret card.
		UpdateFooter();
		UpdateUpgradeArrow();

		EventManager.instance.onBlueprintDiscovered.Invoke(_blueprint);
	}

	#endregion

	/// <summary>
	/// Hides the card's contents for discovery. A discoverable card gets an interactive button with
	/// the scale animation, and a non-discoverable one a non-interactive fade-in. The dirty flag
	/// makes the next Update play the secret trigger and hide the multi badge.
	/// </summary>
	public void ConvertToSecret(bool discoverable = true)
	{
		_isSecret = true;
		transitionButton.interactable = discoverable;
		transitionFadeInAnimation.gameObject.SetActive(!discoverable);
		transitionScaleAnimation.gameObject.SetActive(discoverable);

		_dirty = true;
	}

	public void RunDiscoverAnimation()
	{
		RectTransform rectTransform = GetComponent<RectTransform>();

		// Slide down mask animation
		glowBar.transform.DOLocalMoveY(glowBar.transform.localPosition.y - rectTransform.rect.size.y, 0.8f);
		transitionBackgroundMask.DOLocalMoveY(transitionBackgroundMask.localPosition.y - rectTransform.rect.size.y, 0.8f);

		// Delay multi blueprint info
		multiBlueprintBackgroundRoot.gameObject.SetActive(numBlueprints > 1);
		multiBlueprintInfoRoot.gameObject.SetActive(numBlueprints > 1);

		// Instantiate rarity discover effects.
		if(_rarityColor.discoverEffectsPrefab != null)
		{
			Canvas canvas = GetComponentInParent<Canvas>();
			if(canvas != null)
			{
				Transform discoverEffects = Instantiate(_rarityColor.discoverEffectsPrefab);
				discoverEffects.SetParent(canvas.transform, false);
				discoverEffects.position = transform.position;
			}
		}
			
		// These are timed steps: scrap at 0.5 s, rarity at 0.7 s and footer info at 1.1 s after
		// the call.
		StartCoroutine(ScrapAnimation());
		StartCoroutine(ShowRarity());
		StartCoroutine(ShowFooterAnimation(1.1f));
	}

	private IEnumerator ScrapAnimation()
	{
		yield return new WaitForSeconds(0.5f);

		int scrap = blueprint.GetScrapRewardCollected();
		SetScrap(scrap > 0, scrap);
	}

	private IEnumerator ShowFooterAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);
		footerInfoRoot.gameObject.SetActive(true);
	}

	private IEnumerator ShowRarity()
	{
		yield return new WaitForSeconds(0.7f);

		int scrap = blueprint.GetScrapRewardCollected();
		// The rarity label appears only for non-common player items that produced no scrap.
		if(blueprint.blueprintType == Blueprint.Type.PlayerItem && blueprint.playerItem.rarity != RarityData.Type.Common && scrap == 0)
		{
			rarityRoot.gameObject.SetActive(true);
		}
	}

	// Pressed states
	public void OnPointerDown(PointerEventData eventData)
	{
		// The opposite tween is paused first so the two never drive the scale at once. The card
		// only shrinks when its transition button is active and interactable.
		_scaleUp.Pause();
		if(transitionButton.isActiveAndEnabled && transitionButton.IsInteractable() && !_scaleDown.IsPlaying())
		{
			_scaleDown.Restart();
		}
		touchReceiver.localScale = Vector3.one / _touchScale;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		_scaleDown.Pause();
		if(transitionButton.isActiveAndEnabled && transitionButton.IsInteractable() && !_scaleUp.IsPlaying())
		{
			_scaleUp.Restart();
		}
		touchReceiver.localScale = Vector3.one;
	}
}
