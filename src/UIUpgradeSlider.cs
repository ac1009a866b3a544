using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar of the blueprints collected out of those the item's next level (or its unlock) needs; full
/// once the item can level up or is at its maximum level.
/// </summary>
public class UIUpgradeSlider : MonoBehaviour
{
	private PlayerItemData _item;
	public Slider slider;

	public PlayerItemData item
	{
		get { return _item; }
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

	/// <summary>
	/// For 14 collected of 20 required the bar shows 0.7.
	/// </summary>
	private void UpdateInfo()
	{
		if (_item != null)
		{
			PlayerStats.PlayerItemProgress progress = _item.GetProgress();
			int requiredBlueprints = progress.GetUpgradeBlueprintsRequired();

			slider.value = requiredBlueprints > 0 ? Mathf.Clamp01((float)progress.blueprintsCollected / requiredBlueprints) : 1f;
		}
	}
}
