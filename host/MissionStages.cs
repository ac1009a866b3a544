// Region 1's stages from 1-10 on, made in code as their assets would hold them: each holds two of the game's secondary missions that no earlier stage holds.
using System;
using System.Collections.Generic;
using UnityEngine;
using static GameScene;

/// <summary>
/// Stages 1-10 to 1-18 of region 1, won as stage 1-1 by clearing them and reaching the goal, each
/// with two secondary missions: 1-10 damage and a combo's damage, 1-11 a combo of kills, 1-12
/// soldiers killed and kills in a row, 1-13 all enemies killed or some spared, 1-14 no jump and no
/// grenade, 1-15 full health and dodged shots, 1-16 few shots and a short distance, 1-17 the basic
/// rifle and its fire action, 1-18 coins and a ride on the horse.
/// </summary>
public static class MissionStages
{
	/// <summary>Adds stages 1-10 to 1-18 after the last one.</summary>
	public static void AddToInventory(InventoryData inv)
	{
		List<StageData> stages = inv.GetRegionByOrder(1).stages;
		stages.Add(Stage(10, VehicleData.Type.OnFoot, Mission(typeof(MissionAccumDamage), 50), Mission(typeof(MissionComboDamage), 40)));
		stages.Add(Stage(11, VehicleData.Type.OnFoot, Mission(typeof(MissionComboNumber), 3), null, Squadron(Enemy.Type.Jeep, 3)));
		stages.Add(Stage(12, VehicleData.Type.OnFoot, Mission(typeof(MissionKillEnemiesByType), (int)Enemy.Type.SoldierPistol, MissionData.MissionArgType.Enemy, 2),
			Mission(typeof(MissionKillEnemiesInARow), 2), Squadron(Enemy.Type.SoldierPistol, 2), Squadron(Enemy.Type.Jeep, 1)));
		stages.Add(Stage(13, VehicleData.Type.OnFoot, Mission(typeof(MissionKillAllEnemies), 0), Mission(typeof(MissionMercyEnemies), 2)));
		stages.Add(Stage(14, VehicleData.Type.OnFoot, Mission(typeof(MissionCompleteStageWithoutJump), 0), Mission(typeof(MissionCompleteStageWithoutGrenades), 0)));
		stages.Add(Stage(15, VehicleData.Type.OnFoot, Mission(typeof(MissionFullHealth), 0), Mission(typeof(MissionDodgeShots), 2)));
		stages.Add(Stage(16, VehicleData.Type.OnFoot, Mission(typeof(MissionNumShotsLessThan), 15), Mission(typeof(MissionDistanceLessThan), 50)));
		StageMission weapon = Mission(typeof(MissionCompleteStageWithWeapon), 0, MissionData.MissionArgType.Weapon);
		weapon.argWeapon = inv.defaultWeapon;
		stages.Add(Stage(17, VehicleData.Type.OnFoot, weapon, Mission(typeof(MissionCompleteStageWithWeaponFireAction), (int)inv.defaultWeapon.fireAction, MissionData.MissionArgType.WeaponFireAction)));
		stages.Add(Stage(18, VehicleData.Type.Horse, Mission(typeof(MissionCollectCoins), 4), Mission(typeof(MissionVehicleDuration), (int)VehicleData.Type.Horse, MissionData.MissionArgType.Vehicle, 3)));
	}

	/// <summary>A stage of region 1 as VehicleWorld's, its second and third missions (the third, when given, in place of 1-1's time attack) and enemies (1-1's when none).</summary>
	static StageData Stage(int order, VehicleData.Type startVehicle, StageMission mission2, StageMission mission3, params StageEnemyGroup[] enemies)
	{
		StageData stage = VehicleWorld.CreateStage(order, startVehicle, null, enemies);
		stage.campaign.mission2 = mission2;
		stage.campaign.mission3 = mission3 ?? stage.campaign.mission3;
		return stage;
	}

	/// <summary>A secondary mission of the class, whose text is the language key of its name, for 5 gold: its first argument (a quantity when above 0, unless another type is given) and a second quantity when above 0.</summary>
	static StageMission Mission(Type mission, int arg1, MissionData.MissionArgType arg1Type = MissionData.MissionArgType.Quantity, int arg2 = 0)
	{
		StageMission stageMission = CreateMission(mission, MissionData.MissionCategory.Standard, mission.Name, arg1, new CurrencyPrice(CurrencyData.Type.Gold, 5));
		if (arg1Type != MissionData.MissionArgType.Quantity)
		{
			stageMission.data.arg1Type = arg1Type;
		}
		stageMission.arg2 = arg2;
		stageMission.data.arg2Type = arg2 > 0 ? MissionData.MissionArgType.Quantity : MissionData.MissionArgType.None;
		return stageMission;
	}

	/// <summary>A new squadron of that many enemies of the type.</summary>
	static StageEnemyGroup Squadron(Enemy.Type type, int num)
	{
		return new StageEnemyGroup { type = type, num = num, length = 10, isNewSquadron = true };
	}
}
