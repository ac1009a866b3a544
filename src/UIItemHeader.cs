/*
 * Fills an item header with the name, level stars and level bars. It then switches between a
 * weapon layout (ammo, magazine kind, fire action and DPS) and a description layout for other
 * items. Assigning item refreshes at once, and enabling the object refreshes again. A null item
 * leaves the last shown content untouched.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UIItemHeader : MonoBehaviour
{
	public Text itemName;
    public Text ammoName;
	public Text magazineName;
    public Text subTypeName;
    public Text description;
    public Image ammoImage;
    public Image magazineImage;
    public UIItemLevel level; // Star group
	public UIItemLevelBars levelBars; // Level bar group
    public UIDps dps;
    /// <summary>
    /// Passed to the DPS widget only for weapons, so no other item kind ever shows an upgrade DPS.
    /// </summary>
    public bool showNextUpgrades = false;
    public Sprite magazineSpriteClip;
    public Sprite magazineSpriteInternal;
    private PlayerItemData _item;
    public PlayerItemData item
    {
        get
        {
            return _item;
        }
        set
        {
            _item = value;
            UpdateInfo();
        }
    }

    private void OnEnable()
    {
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        if (_item != null)
        {
            itemName.text = _item.GetLocalizedName();
            level.item = _item;
            levelBars.item = _item;
            bool isWeaponItem = _item.GetItemType() == PlayerItemData.Type.Weapon;
            ammoName.gameObject.SetActive(isWeaponItem);
            ammoImage.gameObject.SetActive(isWeaponItem);
            magazineName.gameObject.SetActive(isWeaponItem);
            magazineImage.gameObject.SetActive(isWeaponItem);
            dps.gameObject.SetActive(isWeaponItem);
            // The DPS widget is hidden for non-weapons, and this flag is forced off for them as
            // well.
            dps.showUpgradeDPS = isWeaponItem && showNextUpgrades;
            description.gameObject.SetActive(!isWeaponItem);
            if (isWeaponItem)
            {
                WeaponData weapon = (WeaponData) _item;
                ammoName.text = weapon.ammo.GetLocalizedName();
                // reloadOneByOne chooses both the magazine label key and the magazine sprite, so
                // the text and the icon always agree.
                magazineName.text = LanguageManager.Instance.GetTextValue(weapon.reloadOneByOne ? "WeaponMagazineInternal" : "WeaponMagazineClip");
                subTypeName.text = weapon.GetFireActionLocalizedName();
                subTypeName.color = weapon.GetFireActionTextColor();
                ammoImage.sprite = weapon.ammo.icon;
                magazineImage.sprite = weapon.reloadOneByOne ? magazineSpriteInternal : magazineSpriteClip;
                dps.weapon = weapon;
            }
            else
            {
                // Non-weapons show no subtype text, but the subtype color is still taken from the
                // item.
                subTypeName.text = string.Empty;
                subTypeName.color = _item.colorSubType;
                description.text = _item.GetLocalizedDescription();
            }
        }
    }
}
