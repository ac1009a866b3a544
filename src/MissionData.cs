/*
 * Defines one mission kind: which Mission subclass to run, its category, two typed arguments, a
 * localization key, icons, completion flags and auto-balance settings. GetText and GetRichText
 * turn argument values into display strings through GetFormattedArgString, which looks up enemy
 * and vehicle names through InventoryData.instance. They then fill the {0} and {1} placeholders of
 * the localized template.
 */
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "Mission", menuName = "Data/Mission", order = 1)]
public class MissionData : ScriptableObject 
{
	/// <summary>
	/// Unity stores these numeric values in serialized assets, so renumbering a member changes
	/// existing missions; ConditionalHide below also compares against the int value of Quantity.
	/// </summary>
	public enum MissionArgType
	{
		None = 0,
		Quantity = 10,
		Enemy = 20,
		Vehicle = 30,
		Weapon = 40,
		WeaponFireAction = 50,
	}

	public enum MissionCategory
	{
		Standard = 0,
		Boss = 10,
		Time = 20,
		Defuse = 30,
		Pursuit = 40,
		Convoy = 50,
		Prisoners = 60,
		KillEnemies = 70,
	}

	[TypeReferences.ClassExtends(typeof(Mission))]
	public TypeReferences.ClassTypeReference mission;

	public MissionCategory category;

	public MissionArgType arg1Type;

	public MissionArgType arg2Type;

	public string keyText;

	public Sprite icon;
	
	public Sprite smallIcon;

	public bool allowEnemiesSpawnAfterComplete;

	public bool destroyEnemiesInSceneAfterComplete;

	[RangeInt]
	public RangeInt autoBalancePercentageRange;

	[ConditionalHide("arg1Type", (int)MissionData.MissionArgType.Quantity, true)]
	public string arg1EditorName = string.Empty;

	[ConditionalHide("arg2Type", (int)MissionData.MissionArgType.Quantity, true)]
	public string arg2EditorName = string.Empty;

	public bool allowSquadronClearedMessage = true;

	#region Auto balance

	public enum MissionAutoBalanceType
	{
		NotApplicable = 10,
		Constant = 20,
		TotalEnemyHealth = 30,
		TotalEnemyCount = 50,
		TotalEnemyCountByType = 60,
		TotalMoney = 70,
		StageDPS = 80,
		StageStimatedDuration = 90,
	}

	[Header("Auto balance")]
	public MissionAutoBalanceType autoBalanceType = MissionAutoBalanceType.NotApplicable;
	
	#endregion

	/// <summary>
	/// argValue must be boxed as its arg type expects: an int or enum value for Enemy, Vehicle,
	/// Quantity and WeaponFireAction, and a WeaponData for Weapon. None returns an empty string,
	/// and so does an enemy or vehicle missing from the inventory.
	/// </summary>
	private string GetFormattedArgString(MissionArgType argType, object argValue)
	{
		switch (argType) 
		{
			case MissionArgType.Enemy:
                EnemyData enemyData = InventoryData.instance.GetEnemyByType((Enemy.Type)argValue);
				if(enemyData != null)
				{
					return enemyData.GetLocalizedName();
				}
				return string.Empty;

			case MissionArgType.Quantity:
				return ((int)argValue).ToString();

			case MissionArgType.Vehicle:
                VehicleData vehicleData = InventoryData.instance.GetVehicleByType((VehicleData.Type)argValue);
				if(vehicleData != null)
				{
					return vehicleData.GetLocalizedName();
				}
				return string.Empty;

			case MissionArgType.Weapon:
				// Callers must pass a non-null argWeapon when an arg type is Weapon, since its
				// name is read directly.
				WeaponData weaponData = (WeaponData)argValue;
				return weaponData.GetLocalizedName();

			case MissionArgType.WeaponFireAction:
				return WeaponData.GetFireActionLocalizedName((WeaponData.FireAction)argValue);
		}

		return string.Empty;
	}

	public string GetText(int arg1Value, int arg2Value, WeaponData argWeapon)
	{
		// Both ints are boxed so GetFormattedArgString can unbox them as enums; a Weapon arg type
		// replaces the int with argWeapon.
		object arg1 = arg1Value;
		object arg2 = arg2Value;
		if(arg1Type == MissionData.MissionArgType.Weapon)
		{
			arg1 = argWeapon;
		}
		if(arg2Type == MissionData.MissionArgType.Weapon)
		{
			arg2 = argWeapon;
		}

		// Both arguments are always formatted; a None type contributes an empty string.
		var format1 = GetFormattedArgString(arg1Type, arg1);
		var format2 = GetFormattedArgString(arg2Type, arg2);

		return string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(keyText), format1, format2);
	}

	public string GetRichText(object arg1Value, object arg2Value, WeaponData argWeapon)
	{
		object arg1 = arg1Value;
		object arg2 = arg2Value;
		if(arg1Type == MissionData.MissionArgType.Weapon)
		{
			arg1 = argWeapon;
		}
		if(arg2Type == MissionData.MissionArgType.Weapon)
		{
			arg2 = argWeapon;
		}
		
		var format1 = GetFormattedArgString(arg1Type, arg1);
		var format2 = GetFormattedArgString(arg2Type, arg2);

		string text = SmartLocalization.LanguageManager.Instance.GetTextValue(keyText);

		string colorHex = ColorConverter.ColorToHex(new Color(1.0f, 0.75f, 0.0f));
		string startRich = "<color=" + colorHex + ">";
		string endRich = "</color>";

		// Each placeholder is wrapped in the color tag before formatting, so only the inserted
		// values are colored: "Kill {0}" becomes "Kill " + startRich + "{0}" + endRich.
		text = text.Replace("{0}", startRich + "{0}" + endRich);
		text = text.Replace("{1}", startRich + "{1}" + endRich);

		return string.Format(text, format1, format2);
	}
}
