/*
 * Shows one restriction as a row with its icon, localized description and a tick or cross for
 * whether it is met. The restriction is set before Start, then one of the check methods is called.
 * Each check first stops the blink and restores full opacity, and a null restriction counts as met
 * without changing the icons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIRestrictionRow : MonoBehaviour
{
	[HideInInspector]
	public RestrictionData restriction;
	public Image rowIcon;
	public Image tickIcon;
	public Image crossIcon;
	public Text rowDescription;

	public CanvasAnimation metBlinkAnimation;
	public CanvasGroup metCanvasGroup;

	void Start()
	{
		UpdateInfo();
	}

	void UpdateInfo()
	{
		if(restriction != null)
		{
			rowDescription.text = restriction.GetLocalizedDescription();
			rowIcon.sprite = restriction.icon;
		}
	}

	public bool CheckRestricionMeetingsWithPlayerEquipment()
	{
		// disable animator and set as default
		metBlinkAnimation.enabled = false;
		metCanvasGroup.alpha = 1f;

		if (restriction != null)
		{
			bool met = restriction.IsPlayerEquipmentMeetingTheRestriction();
			tickIcon.gameObject.SetActive(met);
			crossIcon.gameObject.SetActive(!met);

			return met;
		}

		return true;
	}

	/// <summary>
	/// Checks the given equipment list; when compareWithPlayerEquipment is set and the result
	/// differs from the player's current equipment, the row blinks to flag that this list changes
	/// the outcome.
	/// </summary>
	public bool CheckRestricionMeetingsWithEquipment(List<PlayerItemData> equipment, bool compareWithPlayerEquipment = false)
	{
		// disable animator and set as default
		metBlinkAnimation.enabled = false;
		metCanvasGroup.alpha = 1f;

		if (restriction != null)
		{
			bool met = restriction.IsEquipmentMeetingTheRestriction(equipment);
			tickIcon.gameObject.SetActive(met);
			crossIcon.gameObject.SetActive(!met);

			if (compareWithPlayerEquipment)
			{
				bool metWithPlayersEquipment = restriction.IsPlayerEquipmentMeetingTheRestriction();
				if (met != metWithPlayersEquipment)
				{
					// activate blink animation in met
					metBlinkAnimation.enabled = true;
				}
			}

			return met;
		}

		return true;
	}
}
