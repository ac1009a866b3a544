/*
 * Shows one player item, with an optional skin, as a cell in a scrolling list: its preview, name,
 * ammo and fire type for weapons, equipped mark, level and blueprint upgrade progress. Assigning
 * `item` or `skin` redraws the cell at once through UpdateStats. While enabled, the cell listens
 * to global events for selection, equipping, upgrades, blueprint rewards, crafting and unlocks,
 * and redraws or toggles its highlights when an event names its own item. A click raises
 * onItemScrollClicked with the cell itself, so the listener gets the whole cell rather than only
 * the item.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIScrollItem : MonoBehaviour
{
    /// <summary>
    /// While this is null, UpdateStats draws nothing, so the cell keeps whatever its prefab shows
    /// until an item is assigned.
    /// </summary>
    private PlayerItemData _item;
    private PlayerItemData.PlayerItemSkin _skin;

    public Text textName;
    public Text textAmmo;
    public Text textSubtype;
    public Text textUpgradeBlueprints;
    public Image imageBackgroundGlow;
    public Image imageButtonBackground;
    public Image imageSelected;
    public Image imageEquiped;
    public Image imageCanEquip;
    public Image imageAmmo;
    public Outline previewOutline;
    public UIItemLevel levelContainer;
    public UIItemLevelBars levelBars;
    public UIDps dps;
    public UINotification notification;
    public Transform blueprintsLocked;
    public Transform blueprintsUpgradeComplete;
    public Transform blueprintsUpgradeUncomplete;
    public Transform blueprintsUpgradeMax;

    public Image weaponPreview;
    public UIPreview bandanaPreview;
    public UIPreview glassesPreview;
    public UIPreview trunkPreview;
    public UIPreview armorPreview;
    public UIPreview legsPreview;
    public UIPreview bootsPreview;
    public Image grenadePreview;
    public Image headPreview;

    public CanvasGroup canvasGroup;

    //  PUBLIC METHODS

    public PlayerItemData item
    {
        // Each assignment redraws at once. Setting item and then skin redraws twice, and only the
        // last redraw sees both values.
        set
        {
            _item = value;

            UpdateStats();
        }
        get { return _item; }
    }

    public PlayerItemData.PlayerItemSkin skin
    {
        set
        {
            _skin = value;

            UpdateStats();
        }
        get { return _skin; }
    }

    //  GAMEOBJECT

    void OnEnable()
    {
        // Each listener added here is removed in OnDisable, so a disabled cell ignores events. Any
        // new subscription needs a matching removal there.
        EventManager.instance.onItemScrollSelected.AddListener(OnItemScrollSelected);
        EventManager.instance.onItemEquipped.AddListener(OnItemEquipped);
        EventManager.instance.onItemUpgraded.AddListener(OnItemUpgraded);
        EventManager.instance.onBlueprintRewardCollected.AddListener(OnBlueprintRewardCollected);
        EventManager.instance.onPlayerItemUnlockedEvent.AddListener(OnPlayerItemUnlockedEvent);
        EventManager.instance.onBlueprintCraftedEvent.AddListener(OnBlueprintCraftedEvent);
        // The selection frame is cleared on every enable. It comes back only when a later
        // onItemScrollSelected event names this item.
        imageSelected.gameObject.SetActive(false);
        StartCoroutine(UpdateStatsCoroutine());
    }

    /// <summary>
    /// Waits two frames after enabling and then redraws again, on top of any redraw done by the
    /// setters.
    /// </summary>
    System.Collections.IEnumerator UpdateStatsCoroutine()
    {
        for (int frame = 0; frame < 2; frame++)
        {
            yield return null;
        }
        UpdateStats();
    }

    void OnDisable()
    {
        EventManager.instance.onItemScrollSelected.RemoveListener(OnItemScrollSelected);
        EventManager.instance.onItemEquipped.RemoveListener(OnItemEquipped);
        EventManager.instance.onItemUpgraded.RemoveListener(OnItemUpgraded);
        EventManager.instance.onBlueprintRewardCollected.RemoveListener(OnBlueprintRewardCollected);
        EventManager.instance.onPlayerItemUnlockedEvent.RemoveListener(OnPlayerItemUnlockedEvent);
        EventManager.instance.onBlueprintCraftedEvent.RemoveListener(OnBlueprintCraftedEvent);
    }

    //  CALLBACKS

    public void OnClick()
    {
        EventManager.instance.onItemScrollClicked.Invoke(this);
    }

    public void OnItemScrollSelected(PlayerItemData selectedItem)
    {
        // Selecting this item clears its "new" flag and hides the notification badge, so the badge
        // does not come back on later redraws.
        if (selectedItem == _item)
        {
            PlayerStats.PlayerItemProgress progress = _item.GetProgress();
            progress.isNew = false;
            notification.gameObject.SetActive(false);
        }

        // Every cell gets this event, so only the cell holding the selected item shows the
        // selection frame. All other cells show the background glow instead.
        imageSelected.gameObject.SetActive(selectedItem == _item);
        imageBackgroundGlow.gameObject.SetActive(selectedItem != _item);
    }

    public void OnItemEquipped(PlayerItemData equipped)
    {
        // The equipped mark is shown only on the cell whose item was just equipped. Every other
        // cell hides it.
        imageEquiped.gameObject.SetActive(equipped == _item);
    }

    private void OnItemUpgraded(PlayerItemData item)
    {
        if (_item == item)
        {
            UpdateStats();
        }
    }

    private void OnBlueprintRewardCollected(Blueprint blueprint)
    {
        // Only blueprints of the PlayerItem type that name this item trigger a redraw.
        if (blueprint.blueprintType == Blueprint.Type.PlayerItem && blueprint.playerItem == item)
        {
            UpdateStats();
        }
    }

    private void OnPlayerItemUnlockedEvent(PlayerItemData anItem)
    {
        if (anItem == item)
        {
            UpdateStats();
        }
    }

    private void OnBlueprintCraftedEvent(Blueprint blueprint)
    {
        // Unlike the reward handler, there is no check of the blueprint type here, only of the
        // item.
        if (blueprint.playerItem == item)
            UpdateStats();
    }

    //  PRIVATE METHODS

    private void UpdateStats()
    {
        // A null item leaves the cell untouched, so a redraw before assignment, such as the
        // delayed one from OnEnable, is harmless.
        if (_item != null)
        {
            PlayerStats.PlayerItemProgress progress = _item.GetProgress();
            bool equipped = PlayerStats.instance.IsEquipped(_item);

            //  Preview
            weaponPreview.gameObject.SetActive(_item.GetItemType() == PlayerItemData.Type.Weapon);
            // Exactly one preview object stays active, the one matching the item type. This keeps
            // a reused cell from showing the previous item's preview.
            bandanaPreview.gameObject.SetActive(_item.GetItemType() == PlayerItemData.Type.Bandana);
            glassesPreview.gameObject.SetActive(_item.GetItemType() == PlayerItemData.Type.Glasses);
            trunkPreview.gameObject.SetActive(_item.GetItemType() == PlayerItemData.Type.Trunk);
            armorPreview.gameObject.SetActive(_item.GetItemType() == PlayerItemData.Type.Armor);
            legsPreview.gameObject.SetActive(_item.GetItemType() == PlayerItemData.Type.Legs);
            bootsPreview.gameObject.SetActive(_item.GetItemType() == PlayerItemData.Type.Boots);
            grenadePreview.gameObject.SetActive(_item.GetItemType() == PlayerItemData.Type.Grenade);
            headPreview.gameObject.SetActive(_item.GetItemType() == PlayerItemData.Type.Head);
            
            // An equipped item is never treated as new, so its "new" flag is cleared here as well.
            if (equipped)
            {
                progress.isNew = false;
            }
            // The badge is used as a "new item" marker, not as an upgrade marker. It shows only
            // for items still flagged new that are not equipped.
            notification.isUpgrade = false;
            notification.gameObject.SetActive(progress.isNew && !equipped);

            if (_item.GetItemType() == PlayerItemData.Type.Weapon)
            {
                // Relies on items of the Weapon type being WeaponData, because the ammo, fire
                // action and DPS values come from that type.
                WeaponData weapon = _item as WeaponData;
                textAmmo.text = weapon.ammo.GetLocalizedName();
                imageAmmo.sprite = weapon.ammo.icon;
                textAmmo.enabled = true;
                imageAmmo.enabled = true;

                textSubtype.text = weapon.GetFireActionLocalizedName();
                textSubtype.color = weapon.GetFireActionTextColor();

                weaponPreview.sprite = _item.scrollSprite;
                weaponPreview.material = _item.scrollMaterial;

                dps.gameObject.SetActive(true);
                dps.weapon = weapon;
            }
            else
            {
                // Ammo widgets are disabled here and re-enabled in the weapon branch.
                textAmmo.enabled = false;
                imageAmmo.enabled = false;

                dps.gameObject.SetActive(false);
                textSubtype.text = string.Empty;
                textSubtype.color = _item.colorSubType;

                // Clothing previews are built from the item together with the current skin, so
                // assigning `skin` changes how they look.
                PlayerStats.PlayerEquipment equipment = new PlayerStats.PlayerEquipment(_item, _skin);
                // The six clothing types first refresh the whole equipment set on their preview
                // and then apply this item. Grenade and Head use the flat scroll sprite, as
                // weapons do.
                switch (_item.GetItemType())
                {
                    case PlayerItemData.Type.Armor:
                        armorPreview.UpdateAllEquipmentSet();
                        armorPreview.SetEquipment(equipment);
                        break;
                    case PlayerItemData.Type.Bandana:
                        bandanaPreview.UpdateAllEquipmentSet();
                        bandanaPreview.SetEquipment(equipment);
                        break;
                    case PlayerItemData.Type.Boots:
                        bootsPreview.UpdateAllEquipmentSet();
                        bootsPreview.SetEquipment(equipment);
                        break;
                    case PlayerItemData.Type.Glasses:
                        glassesPreview.UpdateAllEquipmentSet();
                        glassesPreview.SetEquipment(equipment);
                        break;
                    case PlayerItemData.Type.Legs:
                        legsPreview.UpdateAllEquipmentSet();
                        legsPreview.SetEquipment(equipment);
                        break;
                    case PlayerItemData.Type.Trunk:
                        trunkPreview.UpdateAllEquipmentSet();
                        trunkPreview.SetEquipment(equipment);
                        break;
                    case PlayerItemData.Type.Grenade:
                        grenadePreview.sprite = _item.scrollSprite;
                        grenadePreview.material = _item.scrollMaterial;
                        break;
                    case PlayerItemData.Type.Head:
                        headPreview.sprite = _item.scrollSprite;
                        headPreview.material = _item.scrollMaterial;
                        break;
                }
            }

            textName.text = _item.GetLocalizedName();

            imageEquiped.gameObject.SetActive(equipped);
            imageCanEquip.gameObject.SetActive(equipped);

            levelContainer.item = _item;
            levelBars.item = _item;

            // These three values drive the upgrade badges and the counter below.
            int upgradesRequired = progress.GetUpgradeBlueprintsRequired();
            bool isComplete = progress.CanUpgrade();
            bool isMax = progress.level == _item.maxLevel;

            // The badges are chosen as follows. "Locked" shows when the item is locked. "Complete"
            // shows when it is unlocked, below max level and CanUpgrade is true. "Uncomplete"
            // shows when it is unlocked, below max, cannot upgrade yet and needs more than zero
            // blueprints.
            blueprintsLocked.gameObject.SetActive(progress.locked);
            blueprintsUpgradeComplete.gameObject.SetActive(!progress.locked && !isMax && isComplete);
            blueprintsUpgradeUncomplete.gameObject.SetActive(!progress.locked && !isMax && !isComplete && upgradesRequired > 0);
            // The max badge shows only when the item has more than one level. An item whose
            // minLevel equals its maxLevel shows no badge at max.
            blueprintsUpgradeMax.gameObject.SetActive(isMax && _item.maxLevel > _item.minLevel);

            // The counter is hidden only for an unlocked item at max level. For example, 3
            // collected of 5 required reads "3/5".
            textUpgradeBlueprints.gameObject.SetActive(progress.locked || !isMax);
            textUpgradeBlueprints.text = progress.blueprintsCollected + "/" + upgradesRequired.ToString();

            canvasGroup.alpha = 1f;

            previewOutline.enabled = !progress.locked;
            // Locked items get a half-transparent grey glow, and unlocked items a half-transparent
            // orange one.
            imageBackgroundGlow.color = progress.locked ? new Color(0.5f, 0.5f, 0.5f, 0.5f) : new Color(1f, 0.65f, 0f, 0.5f);
            // Locked items dim their previews to 0.65 alpha. Image previews change only their
            // alpha, and UIPreview objects change the alpha of their canvas group.
            weaponPreview.color = GetColorWithAlpha(weaponPreview.color, progress.locked ? 0.65f : 1f);
            grenadePreview.color = GetColorWithAlpha(grenadePreview.color, progress.locked ? 0.65f : 1f);
            headPreview.color = GetColorWithAlpha(headPreview.color, progress.locked ? 0.65f : 1f);
            bandanaPreview.canvasGroup.alpha = bootsPreview.canvasGroup.alpha = legsPreview.canvasGroup.alpha = armorPreview.canvasGroup.alpha = trunkPreview.canvasGroup.alpha = glassesPreview.canvasGroup.alpha = progress.locked ? 0.65f : 1f;
        }
    }

    /// <summary>
    /// Returns a copy of the colour with only alpha replaced. For example, (1, 0.5, 0.2, 1) with
    /// 0.65 gives (1, 0.5, 0.2, 0.65).
    /// </summary>
    private Color GetColorWithAlpha(Color src, float alpha)
    {
        return new Color(src.r, src.g, src.b, alpha);
    }
}
