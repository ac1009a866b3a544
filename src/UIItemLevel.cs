/*
 * Draws one star per level up to maxLevel, lit up to the item's current level. The item setter and
 * OnEnable only set a dirty flag, so the rebuild happens at most once per frame, in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemLevel : MonoBehaviour {

	private PlayerItemData _item;
	public UIItemStar starPrefab;
	private bool _dirty = true;
	public PlayerItemData item {
		get {
			return _item;
		}
		set {
			_item = value;
			_dirty = true;
		}
	}

	private void OnEnable()
	{
		_dirty = true;
	}

	private void UpdateStars()
	{
		if(_item != null)
		{
			// Detaching the child makes childCount fall at once. Destroy is deferred to the end of
			// the frame, so without the detach this loop would never end.
			while(transform.childCount > 0)
			{
				Transform t = transform.GetChild(0);
				t.SetParent(null);
				Destroy(t.gameObject);
			}
			
			// Items whose maxLevel is not above minLevel get no stars. Example: maxLevel 5 at
			// level 3 gives three lit and two unlit stars.
			if(item.maxLevel > item.minLevel)
			{
				PlayerStats.PlayerItemProgress progress = item.GetProgress();
				
				for (int i = 1; i <= item.maxLevel; i++)
				{
					UIItemStar star = Instantiate<UIItemStar>(starPrefab);
					star.Switch(i <= progress.level);
					star.transform.SetParent(transform, false);
				}
			}
			// Forces layout now so the new stars are sized in this frame.
			LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
		}
	}

	private void Update()
	{
		if(_dirty)
		{
			UpdateStars();
			_dirty = false;
		}
	}
}
