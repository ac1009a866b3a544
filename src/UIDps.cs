/*
 * Shows a weapon's DPS and its next-upgrade DPS on a coloured background. It draws one of three
 * sources: the assigned weapon, the equipped weapon when useCurrentDPS is set, or a raw dpsValue
 * when there is no weapon. Assigning weapon or dpsValue redraws, as do enabling the object and
 * equip or upgrade events.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDps : MonoBehaviour
{
    /// <summary>
    /// Shared colours parsed from hex strings, available to callers of SetColor.
    /// </summary>
    public static Color idleColor = ColorConverter.HexToColor("6F96B6FF");
    public static Color recommendedColor = ColorConverter.HexToColor("FFCC00FF");
    public static Color requiredColor = ColorConverter.HexToColor("CE0000FF");

    public Image backgroundImage;
    public Text headerText;
    public Text valueText;
    public Text upgradeText;
    public bool useCurrentDPS;
    public bool showUpgradeDPS;
    private WeaponData _weapon;
    private int _dpsValue;

    public WeaponData weapon
    {
        get
        {
            return _weapon;
        }

        set
        {
            _weapon = value;
            UpdateInfo();
        }
    }

    public int dpsValue
    {
        get
        {
            return _dpsValue;
        }

        set
        {
            _dpsValue = value;
            UpdateInfo();
        }
    }

    void OnEnable()
    {
        EventManager.instance.onItemEquipped.AddListener(OnItemEquipped);
        EventManager.instance.onItemUpgraded.AddListener(OnItemUpgraded);
        UpdateInfo();
    }

    void OnDisable()
    {
        EventManager.instance.onItemEquipped.RemoveListener(OnItemEquipped);
        EventManager.instance.onItemUpgraded.RemoveListener(OnItemUpgraded);
    }

    void OnItemEquipped(PlayerItemData item)
    {
        if (useCurrentDPS)
        {
            if (item.GetItemType() == PlayerItemData.Type.Weapon)
            {
                _weapon = (WeaponData)item;
                UpdateInfo();
            }
        }
    }

    void OnItemUpgraded(PlayerItemData item)
    {
        // Reference comparison: only an upgrade of the weapon currently shown triggers a redraw.
        if (_weapon == item)
        {
            UpdateInfo();
        }
    }

    void UpdateInfo()
    {
        if (useCurrentDPS)
        {
            // With useCurrentDPS set, every redraw replaces _weapon with the equipped weapon. In
            // this mode, a weapon assigned through the property does not last.
            _weapon = (WeaponData)PlayerStats.instance.equippedWeapon.item;
        }

        if (_weapon != null)
        {
            int upgradeDPS      = _weapon.GetNextDPS();
            valueText.text      = _weapon.GetCurrentDPS().ToString();
            upgradeText.text    = string.Format("{0}", upgradeDPS);
        }
        else if(dpsValue > 0)
        {
            valueText.text      = dpsValue.ToString();
        }

        upgradeText.gameObject.SetActive(showUpgradeDPS);
    }

    public void SetColor(Color color)
    {
        backgroundImage.color = color;
    }
}
