/*
 * Pop-up listing the restrictions it was given, one row each, checked against the player's
 * equipment. The list is filled before enabling and cleared on disable, so each opening must
 * supply it again. With exactly one restriction that is an unlocked weapon, an equip button offers
 * that weapon; otherwise an armory button hands the restrictions to the armory screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class UIRestrictionsPopUp : UIForm
{
	public Button buttonEquip;
	public Image imageButtonEquip;
	public Text textButtonEquip;
	public Button buttonArmory;
	public Transform restrictionsContainer;
	public UIRestrictionRow restrictionRowPrefab;

	PlayerItemData _itemToEquip;

	[HideInInspector]
	public List<RestrictionData> restrictions = new List<RestrictionData>();

	void OnEnable()
	{
		UpdateInfo();
	}

	void OnDisable()
	{
		restrictions.Clear();
	}

	void UpdateInfo()
	{
		// restriction rows
		restrictionsContainer.DestroyChildren();

		for (int i = 0; i < restrictions.Count; i++)
		{
			UIRestrictionRow newRestriction = Instantiate(restrictionRowPrefab);
			newRestriction.restriction = restrictions[i];
			newRestriction.transform.SetParent(restrictionsContainer, false);
			newRestriction.CheckRestricionMeetingsWithPlayerEquipment();
		}

		// equip button
		_itemToEquip = null;
		// Any other case, including an empty list or several restrictions, leaves _itemToEquip
		// null and shows the armory button.
		if (restrictions.Count == 1)
		{
			RestrictionData r = restrictions[0];
			if (r.restrictionType == RestrictionData.RestrictionType.Weapon
				&& !r.weapon.GetProgress().locked)
			{
				_itemToEquip = r.weapon;
			}
		}

		if (_itemToEquip != null)
		{
			buttonArmory.gameObject.SetActive(false);
			buttonEquip.gameObject.SetActive(true);

			textButtonEquip.text = _itemToEquip.GetLocalizedName();
			imageButtonEquip.sprite = _itemToEquip.scrollSprite;
			imageButtonEquip.material = _itemToEquip.scrollMaterial;
		}
		else
		{
			buttonArmory.gameObject.SetActive(true);
			buttonEquip.gameObject.SetActive(false);
		}
	}

	public void OnArmoryButtonClick()
	{
		// populate restrictions to the ones we have in this pop up
		UIArmory.restrictions.Clear();
		// The elements are copied into the armory's shared list, so clearing this list later
		// leaves the armory's copy intact.
		UIArmory.restrictions.AddRange(restrictions);

		// move to armory
		PopForm();
		MenuManager.instance.Push(MenuManager.Type.Armory);
	}

	public void OnEquipButtonClick()
	{
		// Equips with null as the second argument, saves, sends an analytics event and notifies
		// item-equipped listeners before closing.
		if (_itemToEquip != null)
		{
			// equip
			PlayerStats.instance.Equip(_itemToEquip, null);
			PlayerStats.instance.Save();

			// delta event
			DeltaDNAManager.SendEquipItemEvent(_itemToEquip);

			// trigger listeners
			EventManager.instance.onItemEquipped.Invoke(_itemToEquip);

			// pop form and go back to weapon shop
			PopForm();
		}
	}
}
