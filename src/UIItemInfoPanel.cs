/*
 * Item detail panel that tracks one selected item and skin and redraws the header, stats,
 * blueprint counters, action buttons and skin buttons. While enabled it listens on EventManager
 * for selection, skin, upgrade, blueprint and unlock events. It redraws through UpdateInfo only
 * when an event concerns the current item or changes the selection. An equip click writes to
 * PlayerStats, saves, sends events and then redraws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIItemInfoPanel : MonoBehaviour
{
	public Transform contentRoot;
	public UIItemHeader header;
	public UIItemUpgradePanel upgradePanel;
	public UIFormButton upgradeUncompleteButton;
	public UIFormButton upgradeCompleteButton;
	public UIFormButton unlockButton;
	public UIFormButton equipButton;
	public UIFormButton equippedButton;
	public List<UIBlueprintCollectedText> blueprintsCollected;
	public UIItemStats stats;
	public Text maxStatsText;
	public Text description;
	public UISkinButton skinButtonPrefab;
	public Transform skinButtonContainer;
	/// <summary>
	/// Null until the first selection event; while it is null the content root stays hidden.
	/// </summary>
	private PlayerItemData _item;
    /// <summary>
    /// The skin that equipping would apply. It is chosen when an item is selected, then replaced by
    /// skin selection events.
    /// </summary>
    private PlayerItemData.PlayerItemSkin _skin;

	// Unity event functions

	private void OnEnable()
	{
		// Every AddListener here has a matching RemoveListener in OnDisable, so a disabled panel
		// receives no events and re-enabling does not register twice.
		EventManager.instance.onItemScrollSelected.AddListener(OnItemScrollSelected);
		EventManager.instance.onItemSkinSelected.AddListener(OnItemSkinSelected);
		EventManager.instance.onItemUpgraded.AddListener(OnItemUpgraded);
		EventManager.instance.onBlueprintRewardCollected.AddListener(OnBlueprintRewardCollected);
		EventManager.instance.onPlayerItemUnlockedEvent.AddListener(OnPlayerItemUnlockedEvent);
		// _item survives disable and enable, so reopening the panel shows the last item again.
		contentRoot.gameObject.SetActive(_item != null);
		UpdateInfo();
	}

	private void OnDisable()
	{
		EventManager.instance.onItemScrollSelected.RemoveListener(OnItemScrollSelected);
		EventManager.instance.onItemSkinSelected.RemoveListener(OnItemSkinSelected);
		EventManager.instance.onItemUpgraded.RemoveListener(OnItemUpgraded);
		EventManager.instance.onBlueprintRewardCollected.RemoveListener(OnBlueprintRewardCollected);
		EventManager.instance.onPlayerItemUnlockedEvent.RemoveListener(OnPlayerItemUnlockedEvent);
	}

	// Event handler

	private void OnItemScrollSelected(PlayerItemData item)
	{
		// Selecting the same item again is ignored, so a skin the player picked is not reset.
		if(_item != item)
		{
			_item = item;
            PlayerStats.PlayerEquipment equippedItem = PlayerStats.instance.GetEquipmentByEquippedItem(item);
            // An item equipped with a skin preselects that skin; otherwise the item's default skin
            // is used.
            if (equippedItem != null && equippedItem.skin != null)
            {
                _skin = equippedItem.skin;
            } 
            else
            {
                _skin = _item.GetDefaultSkin();
            }
			UpdateInfo();
		}
	}

    private void OnItemSkinSelected(PlayerItemData.PlayerItemSkin skin)
    {
        if (_skin != skin)
        {
            _skin = skin;
            UpdateInfo();
        }
    }

	private void OnItemUpgraded(PlayerItemData item)
	{
		if(item == _item)
			UpdateInfo();
	}

    private void OnBlueprintRewardCollected(Blueprint blueprint)
    {
        // Only player-item blueprints for the shown item trigger a redraw.
        if(blueprint.blueprintType == Blueprint.Type.PlayerItem && blueprint.playerItem == _item)
        {
            UpdateInfo();
        }
    }

    private void OnPlayerItemUnlockedEvent(PlayerItemData anItem)
    {
        if (anItem == _item)
        {
            UpdateInfo();
        }
    }

	// Button click handler

	public void OnEquipButtonClick()
	{
		if(_item != null)
		{
			// Equips with the currently selected skin and then saves, so the skin chosen through
			// the skin buttons is the one stored.
			PlayerStats.instance.Equip(_item, _skin);
			PlayerStats.instance.Save(false);
			DeltaDNAManager.SendEquipItemEvent(_item);
			EventManager.instance.onItemEquipped.Invoke(_item);
			// Redraws so the equip button and the equipped marker reflect the new state.
			UpdateInfo();
		}
	}

	public void OnBlueprintButtonClick()
	{
		if(_item != null)
		{
            upgradePanel.item = _item;
            upgradePanel.PushForm();
			DeltaDNAManager.SendUseGUIEvent(string.Format("inspeccionar_{0}_{1}", _item.GetDeltaDNAType(), _item.GetDeltaDNAName()));

			if (_item.GetItemType() == PlayerItemData.Type.Weapon)
			{
				DeltaDNAManager.SendFTUE("Tutorial_Weapon_Upgrade");
			}
		}
	}

	// Updates

	private void UpdateInfo()
	{
		if (_item != null)
		{
			contentRoot.gameObject.SetActive(true);
			PlayerStats.PlayerItemProgress progress = _item.GetProgress();
			header.item = _item;
			stats.item = _item;
			description.gameObject.SetActive(false);
            for (int i = 0; i < blueprintsCollected.Count; i++)
			{
                blueprintsCollected[i].item = _item;
			}
			unlockButton.gameObject.SetActive(progress.locked);
			// Upgrade buttons appear only for unlocked items below maxLevel: the uncomplete one
			// when collected blueprints fall short of the requirement, the complete one otherwise.
			// Example: at level 3 of 5, 4 of 10 blueprints shows uncomplete and 10 of 10 shows
			// complete; at level 5 neither shows.
			upgradeUncompleteButton.gameObject.SetActive(progress.level < _item.maxLevel && !progress.locked && progress.blueprintsCollected < progress.GetUpgradeBlueprintsRequired());
			upgradeCompleteButton.gameObject.SetActive(progress.level < _item.maxLevel && !progress.locked && !(progress.blueprintsCollected < progress.GetUpgradeBlueprintsRequired()));
			equipButton.gameObject.SetActive(!progress.locked);
			equippedButton.gameObject.SetActive(PlayerStats.instance.IsEquipped(_item));
            PlayerStats.PlayerEquipment item = PlayerStats.instance.GetEquipmentByEquippedItem(_item);
            // This later assignment decides the equip button. It shows for an unlocked item that
            // is either not equipped or equipped with a skin other than the selected one, so
            // choosing another skin of the equipped item offers to equip it again.
            equipButton.gameObject.SetActive(!progress.locked && (item == null || item.skin != _skin));
            // Skin buttons are rebuilt on every redraw, and the one whose skin matches _skin is
            // marked selected.
            skinButtonContainer.DestroyChildren();
            if (_item.skins != null && _item.skins.Count > 0)
            {
                for (int i = 0; i < _item.skins.Count; i++)
                {
                    PlayerItemData.PlayerItemSkin skin = _item.skins[i];
                    UISkinButton skinButton = Instantiate<UISkinButton>(skinButtonPrefab);
                    skinButton.skin = skin;
                    skinButton.transform.SetParent(skinButtonContainer, false);
                    skinButton.SetSelected(skin == _skin);
                }
            }
		}
		else
		{
			contentRoot.gameObject.SetActive(false);
		}
	}

}
