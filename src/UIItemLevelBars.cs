/*
 * Shows one bar per level, from minLevel to maxLevel, for an unlocked item. Bars are filled up to
 * the current level, and the next bar blinks when an upgrade is possible. Bars are redrawn on item
 * assignment and on enable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIItemLevelBars : MonoBehaviour
{
    public Transform container;
	public UILevelBar barPrefab;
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
            // Clearing happens before the lock check, so a locked item shows an empty container
            // rather than the previous item's bars.
            container.DestroyChildren();
            PlayerStats.PlayerItemProgress progress = item.GetProgress();

            bool activate = !progress.locked;
            if (activate)
            {
                if (item.maxLevel > item.minLevel)
                {
                    bool canUpgrade = progress.CanUpgrade();
                    // The range is inclusive, so minLevel 1 and maxLevel 5 give five bars. With
                    // level 2 and CanUpgrade true, bars 1 and 2 are filled and bar 3 blinks.
                    for (var i = item.minLevel; i <= item.maxLevel; i++)
                    {
                        UILevelBar bar = Instantiate<UILevelBar>(barPrefab);
                        bar.barEnabled = i <= progress.level;
                        bar.transform.SetParent(container, false);
                        if (canUpgrade && i == progress.level + 1)
                        {
                            bar.blink = true;
                        }
                    }
                }
            }
        }
	}
}
