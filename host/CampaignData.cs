using System.Collections.Generic;
using UnityEngine;
using static GameScene;

/// <summary>
/// The rest of "Data/Inventory" the menu plays: the campaign's second stage, two special events with a
/// stage per difficulty, and the player's ranks with their rewards. Each stage is complete, as its asset
/// would be: missions, scenery and enemies.
/// </summary>
public static class CampaignData
{
	/// <summary>Completes stage 1-2 and adds the events and the ranks.</summary>
	public static void AddTo(InventoryData inv)
	{
		StageData stage = inv.GetRegionByOrder(1).GetStageByOrder(2);
		SetUpStage(stage);
		stage.tutorial = null;
		stage.campaign.mission2 = CreateMission(typeof(MissionSavePrisoners), MissionData.MissionCategory.Prisoners, "MissionSavePrisoners", 1, new CurrencyPrice(CurrencyData.Type.Gold, 5));
		stage.enemies = new List<StageEnemyGroup>
		{
			new StageEnemyGroup { type = Enemy.Type.Jeep, num = 2, length = 10, isNewSquadron = true },
			new StageEnemyGroup { type = Enemy.Type.SoldierPistol, num = 2, length = 10, isNewSquadron = true },
			new StageEnemyGroup { type = Enemy.Type.PrisionerTruck, num = 1, length = 5, isNewSquadron = true }
		};

		SpecialEventData event1 = CreateSpecialEvent("Event1", 3, inv.defaultWeapon, inv.weapons[1]);
		// The easy stage is won by killing its three jeeps; the normal stage's groups come picked at random, two in one squadron.
		event1.stageNormal.spawnType = StageData.SpawnType.RandomSquadron;
		event1.stageNormal.numRandomSquadrons = 1;
		event1.stageEasy.specialEvent.mission = CreateMission(typeof(MissionKillEnemies), MissionData.MissionCategory.KillEnemies, "MissionKillEnemies", 3, null);
		inv.specialEvents.Add(event1);
		// Event 2 asks for the second weapon, which a new player has still to unlock.
		inv.specialEvents.Add(CreateSpecialEvent("Event2", 4, inv.weapons[1], inv.armors[1]));

		for (int level = 1; level <= 5; level++)
		{
			RangeData range = ScriptableObject.CreateInstance<RangeData>();
			range.level = level;
			range.keyName = "Range" + level;
			range.icon = BlankSprite();
			// The experience that takes the player from the rank below to this one.
			range.experience = new[] { 0, 50, 50, 200, 500 }[level - 1];
			// The gold a level-up to this rank gives.
			if (level > 1)
			{
				range.currencyRewards.Add(new CurrencyPrice(CurrencyData.Type.Gold, new[] { 0, 10, 20, 30, 50 }[level - 1]));
			}
			inv.ranges.Add(range);
		}
	}

	/// <summary>
	/// A special event open from the given level, played with the given weapon: an easy, a normal and a hard
	/// stage (harder ones are harder, cost more energy, want more DPS and give more of the mystery prizes: money,
	/// gold and blueprints of the prize).
	/// </summary>
	static SpecialEventData CreateSpecialEvent(string ident, int playerLevelToUnlock, WeaponData weapon, PlayerItemData prize)
	{
		SpecialEventData specialEvent = ScriptableObject.CreateInstance<SpecialEventData>();
		specialEvent.ident = ident;
		specialEvent.keyName = ident;
		specialEvent.keyDescription = ident + "Description";
		specialEvent.playerLevelToUnlock = playerLevelToUnlock;
		specialEvent.preview = Engine.CreatePrefab(ident + "Preview").transform;
		RestrictionData restriction = ScriptableObject.CreateInstance<RestrictionData>();
		restriction.restrictionType = RestrictionData.RestrictionType.Weapon;
		restriction.weapon = weapon;
		restriction.icon = BlankSprite();
		specialEvent.restrictions = new List<RestrictionData> { restriction };
		specialEvent.misteryRewards = new List<Blueprint>
		{
			Blueprint.CreateCurrencyBlueprint(CurrencyData.Type.Money, 500),
			Blueprint.CreateCurrencyBlueprint(CurrencyData.Type.Gold, 10),
			Blueprint.CreatePlayerItemBlueprint(prize, 2)
		};
		specialEvent.stageEasy = EventStage(specialEvent, "Easy", 1, 1, 40, 0f, Enemy.Type.Jeep);
		specialEvent.stageNormal = EventStage(specialEvent, "Normal", 3, 2, 50, 0.5f, Enemy.Type.SoldierPistol);
		specialEvent.stageHard = EventStage(specialEvent, "Hard", 5, 3, 150, 1f, Enemy.Type.HelicopterApache);
		return specialEvent;
	}

	/// <summary>An event stage: complete it to win; two squadrons, jeeps then the given enemies.</summary>
	static StageData EventStage(SpecialEventData specialEvent, string difficulty, int energyCost, int numPrizes, int dpsRequired, float gameDifficulty, Enemy.Type enemy)
	{
		StageData stage = ScriptableObject.CreateInstance<StageData>();
		stage.name = specialEvent.ident + difficulty;
		stage.type = StageData.StageType.SpecialEvent;
		stage.spawnType = StageData.SpawnType.StaticSquadron;
		stage.startOffset = 5;
		stage.dpsRequired = dpsRequired;
		stage.difficulty = gameDifficulty;
		stage.specialEvent.specialEvent = specialEvent;
		stage.specialEvent.mission = CreateMission(typeof(MissionCompleteStage), MissionData.MissionCategory.Standard, "MissionCompleteStage", 0, null);
		stage.specialEvent.energyCost = energyCost;
		stage.specialEvent.numPrizes = numPrizes;
		stage.parallax = CreateParallaxData();
		stage.enemies = new List<StageEnemyGroup>
		{
			new StageEnemyGroup { type = Enemy.Type.Jeep, num = 2, length = 10, isNewSquadron = true },
			new StageEnemyGroup { type = enemy, num = 1, length = 10, isNewSquadron = true }
		};
		return stage;
	}
}
