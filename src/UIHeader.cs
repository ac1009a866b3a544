/*
 * Singleton top bar that slides between a show and a hide position with DOTween, toggles input
 * through its CanvasGroup, and blocks touches during screen fades. It also builds a feed of
 * notification messages. While messages are hidden, UpdateMessages only marks them dirty, and
 * ShowMessages(true) rebuilds them. Hide stores interaction as off, and Show re-applies that
 * stored state.
 */
using DG.Tweening;
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHeader : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the most recent header and cleared in OnDestroy only if it still points at
    /// this one.
    /// </summary>
    public static UIHeader instance = null;

    public RectTransform dummyBar;
    public Text navigationText;
    public Button backButton;
    public Button homeButton;
    public Button addGoldButton;
    public UIStatsPanel statsPanel;
    public UIEnergyPanel energyPanel;
	public Transform swallowTouches;
	public CanvasGroup canvasGroup;
	public UIMessagesScroll messagesScroll;
	public Sprite messageSpecialOfferSprite;
	public Transform messageUpgradeWeaponTransformPrefab;	

    private RectTransform _rectTransform;
	private Vector3 _showPosition;
	private Vector3 _hidePosition;
	private bool _enableInteraction = true;
	private bool _showMessages = true;
	private bool _dirtyMessages = true;

    void Awake()
    {
        instance = this;
        _rectTransform = GetComponent<RectTransform>();
		_showPosition = transform.position;
		// The hide position is 1.5 header heights above the shown one, so a bar 200 units tall
		// rests 300 units up.
		_hidePosition = _showPosition + new Vector3(0, _rectTransform.rect.size.y * 1.5f, 0);

    }

	void Start()
	{
		UpdateMessages();
	}

	void OnDestroy() 
	{
		if (instance == this)
		{
			instance = null;
		}
	}

    public void OnEnable()
    {
        // Fade events toggle swallowTouches: it is active from fade-in until fade-out.
        EventManager.instance.onFadeIn.AddListener(OnFadeIn);
        EventManager.instance.onFadeOut.AddListener(OnFadeOut);
    }

    public void OnDisable()
    {
        EventManager.instance.onFadeIn.RemoveListener(OnFadeIn);
        EventManager.instance.onFadeOut.RemoveListener(OnFadeOut);
    }


    public void OnButtonBackClick()
    {
        MenuManager.instance.Pop();
    }

    private void OnFadeIn()
    {
		swallowTouches.gameObject.SetActive(true);
    }

    private void OnFadeOut()
    {
		swallowTouches.gameObject.SetActive(false);
    }

	public void Show(float delay = 0)
	{
		// Kills running moves on this transform, including delayed sequences that SetTarget ties
		// to it, so a Show interrupts a pending Hide and vice versa.
		transform.DOKill();

		// Exact comparison: if the bar is already there, no tween starts, but interaction is still
		// applied.
		if (_showPosition != transform.position)
		{
			if (delay > 0)
			{
				DOTween.Sequence().AppendInterval(delay).Append(transform.DOMove(_showPosition, 0.5f)).SetTarget(transform);
			}
			else
			{
				transform.DOMove(_showPosition, 0.5f);
			}
		}

		EnableInteraction(_enableInteraction);
	}

	public void Hide(float delay = 0)
	{
		transform.DOKill();

		if (_hidePosition != transform.position)
		{
			if (delay > 0)
			{
				DOTween.Sequence().AppendInterval(delay).Append(transform.DOMove(_hidePosition, 0.5f)).SetTarget(transform);
			}
			else
			{
				transform.DOMove(_hidePosition, 0.5f);
			}
		}

		EnableInteraction(false);
	}

	public bool IsInShowPosition()
	{
		// Only y is compared, with Mathf.Approximately, since the show and hide positions differ
		// only in y.
		return Mathf.Approximately(transform.position.y, _showPosition.y);
	}

	public void UpdateMessages()
	{
		if (!_showMessages)
		{
			_dirtyMessages = true;
			return;
		}

		// Message order is fixed: featured free-crate messages, at most one special-offer message,
		// video crates without a free one, one random new item, then the upgrade prompt.
		messagesScroll.ClearMessages();

		for (int i = 0; i < InventoryData.instance.crates.Count; ++i)
		{
			CrateData crateData = InventoryData.instance.crates[i];

			if (crateData.IsFreeCrateAvailable())
			{
				messagesScroll.AddFeaturedMessage(MenuManager.Type.Warehouse, LanguageManager.Instance.GetTextValue("CrateFree"), crateData.sprite);
			}
		}

		List<IAPData> iaps = InventoryData.instance.GetAvailableIAPs();
		for (int i = 0; i < iaps.Count; ++i)
		{
			// The break keeps a single special-offer message however many limited-time IAPs exist.
			if (iaps[i].isLimitedTimeOffer)
			{
				messagesScroll.AddMessage(MenuManager.Type.Shop, LanguageManager.Instance.GetTextValue("IAPSpecialOffersAvailable"), messageSpecialOfferSprite);
				break;
			}
		}

		for (int i = 0; i < InventoryData.instance.crates.Count; ++i)
		{
			CrateData crateData = InventoryData.instance.crates[i];

			if (!crateData.IsFreeCrateAvailable() && crateData.IsVideoCrateAvailable())
			{
				messagesScroll.AddMessage(MenuManager.Type.Warehouse, LanguageManager.Instance.GetTextValue("CrateVideo"), crateData.sprite);
			}
		}

		List<PlayerItemData> newItems = PlayerStats.instance.GetNewItems();
		if (newItems.Count > 0)
		{
			// Range with ints excludes the maximum, so with three new items the index is 0, 1 or
			// 2.
			PlayerItemData newItem = newItems[UnityEngine.Random.Range(0, newItems.Count)];

			MenuManager.Type menuType;
			switch (newItem.GetItemType())
			{
				case PlayerItemData.Type.Armor:		menuType = MenuManager.Type.ArmoryArmor;	break;
				case PlayerItemData.Type.Bandana:	menuType = MenuManager.Type.ArmoryBandana;	break;
				case PlayerItemData.Type.Boots:		menuType = MenuManager.Type.ArmoryBoots;	break;
				case PlayerItemData.Type.Glasses:	menuType = MenuManager.Type.ArmoryGlasses;	break;
				case PlayerItemData.Type.Grenade:	menuType = MenuManager.Type.ArmoryGrenade;	break;
				case PlayerItemData.Type.Legs:		menuType = MenuManager.Type.ArmoryLegs;		break;
				case PlayerItemData.Type.Trunk:		menuType = MenuManager.Type.ArmoryTrunk;	break;
				case PlayerItemData.Type.Weapon:	menuType = MenuManager.Type.ArmoryWeapon;	break;
				case PlayerItemData.Type.Head:		menuType = MenuManager.Type.ArmoryHead;		break;
				// Item types not listed above open the general Armory menu.
				default:							menuType = MenuManager.Type.Armory;			break;
			}

			messagesScroll.AddMessage(menuType, string.Format(LanguageManager.Instance.GetTextValue("ItemNowAvailable"), newItem.GetLocalizedName()), newItem.cardSprite, newItem.cardMaterial);
		}

		if (PlayerStats.instance.GetReadyToUpgradeItems().Count > 0)
		{
			// A fresh copy of the prefab is instantiated on every rebuild and handed to the
			// scroll.
			messagesScroll.AddMessage(MenuManager.Type.ArmoryWeapon, LanguageManager.Instance.GetTextValue("WeaponsReadyForUpgrade"), Instantiate(messageUpgradeWeaponTransformPrefab));
		}

		_dirtyMessages = false;

		// The scroll is shown only when messages are allowed and its content has at least one
		// child.
		messagesScroll.gameObject.SetActive(_showMessages && ExistsMessages());
	}

	private bool ExistsMessages()
	{
		return messagesScroll.scroll.content.childCount > 0;
	}

	public void EnableInteraction(bool enable)
	{
		// Stored so that a later Show restores the same state.
		_enableInteraction = enable;
		canvasGroup.interactable = enable;
		canvasGroup.blocksRaycasts = enable;
	}

	public void ShowMessages(bool show)
	{
		_showMessages = show;
		// While messages are hidden the list is only marked dirty; turning messages back on
		// rebuilds it once.
		if (_showMessages && _dirtyMessages)
		{
			UpdateMessages();
		}

		messagesScroll.gameObject.SetActive(_showMessages && ExistsMessages());
	}

    public void OnStatsButtonClicked()
    {
        // Analytics events are sent before the stats panel is pushed.
        DeltaDNAManager.SendUseGUIEvent("mostrar_stats");
        DeltaDNAManager.SendFTUE("Tutorial_Stats");
        statsPanel.PushForm();
    }
    public void OnEnergyButtonClicked()
    {
        DeltaDNAManager.SendUseGUIEvent("mostrar_energia");
        energyPanel.PushForm();
    }
}
