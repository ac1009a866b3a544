using UnityEngine;
using SmartLocalization;

[System.Serializable]
public class StageMission {
	public MissionData data;
	/// <summary>
	/// Its meaning depends on the main mission category. CheckErrors and GetDeltaDNAGoalTarget read
	/// it per category, for example as the bomb count for Defuse or the prisoner count for
	/// Prisoners.
	/// </summary>
	public int arg1;														// Mission argument 1
	public int arg2;														// Mission argument 2
	public WeaponData argWeapon;											// Mission weapon argument (not used yet)
	public int experience;                                                  // Experience won for winning this mission
	public CurrencyPrice prize;												// Additional cash prize for winning this mission
	public PlayerItemData blueprintItem;									// Item blueprint prize
	public int blueprintQuantity;
}

[System.Serializable]
public class StageEnemyGroup {
	public int num = 1;														// Enemies to create in this wave
	public int length = 10;												    // Length of the path that the enemies have to travel
	public Enemy.Type type;													// Enemy
	public bool isNewSquadron;												// Is this the beginning of a new squadron?
	[Enemy.ExtraData]
	public Enemy.ExtraData extraData;										// Extra data (eg. defines the liquid a destructible will explode into)
	public StageEnemyGroup() { }
    public StageEnemyGroup(StageEnemyGroup src)
    {
        type = src.type;
        num = src.num;
        length = src.length;
        isNewSquadron = src.isNewSquadron;
        extraData = src.extraData;
    }
}

[System.Serializable]
public class StageCampaign {
	public int region;														// Region
	public int order;														// Phase
	public StageMission mission1;											// Main mission
	public StageMission mission2;											// Secondary mission 1
	public StageMission mission3;											// Secondary mission 2
}

[System.Serializable]
public class StageSpecialEvent {
	public SpecialEventData specialEvent;									// Special event
	public StageMission mission;											// Mission
	public int energyCost = 1;												// Energy needed to play this stage
	public int numPrizes = 1;                                               // Number of prizes player can win during this stage
}

[CreateAssetMenu(fileName = "Stage", menuName = "Data/Stage", order = 1)]
public class StageData : ScriptableObject {
	public enum StageType {
		Campaign,
		SpecialEvent
	};

	public enum SpawnType {
		StaticSquadron,														// Each squadron contains a series of predefined enemies (campaign)
		RandomSquadron,														// Squadrons are automatically generated combining more or less random enemies
		Endless																// Enemies are spawned ad infinitum (Endless)
	};

	public enum DPSDifficultyType {
		Easy,
		Normal,
		Hard,
		Extreme
	};

	public class DPSDifficulty {
		public DPSDifficultyType type;
		public Color color;
		public string localizedName;
		public float enemyHealthMult = 1;
	}

	public StageType type;
	public SpawnType spawnType;
	public VehicleData.Type startVehicle = VehicleData.Type.OnFoot;			// Vehicle for this stage
	public AudioManager.MusicGame music = AudioManager.MusicGame.Game01;		// Music for this stage
	public StageCampaign campaign = new StageCampaign();
	public StageSpecialEvent specialEvent = new StageSpecialEvent();
	public int numRandomSquadrons = 5;											// Number of enemy waves for this stage (random mode only)
	public int startOffset = 20;												// Number of holy units before starting
	public float difficulty = 0.0f;												// For the server
	public int dpsRequired = 0;													// For the server
	public ConversationData conversation;										// Conversation to play at the end of this phase
	public ParallaxData parallax;
    public TutorialHUD tutorial;

    public System.Collections.Generic.List<StageEnemyGroup> enemies = new System.Collections.Generic.List<StageEnemyGroup>();

	// Global multiplier
	public static float avgSpeed = 7f;

	// Reference to global player statistic: in campaign, region and phase
	public PlayerStats.StageCampaignProgress GetCampaignProgress() {
		return PlayerStats.instance.GetStageCampaignProgress(campaign.region, campaign.order);
	}

	// Returns whether this stage is campaign or special event
	public bool IsCampaign() {
		return type == StageType.Campaign;
	}

	// Returns whether this stage is campaign or special event
	public bool IsSpecialEvent() {
		return type == StageType.SpecialEvent;
	}

	// Returns localized name
	public string GetLocalizedName() {
		if (IsCampaign()) {
			// The region is not part of the name, so stages with the same order in different
			// regions show the same name.
			return LanguageManager.Instance.GetTextValue("Stage") + " " + campaign.order;
		} else if (IsSpecialEvent()) {
			return specialEvent.specialEvent.GetLocalizedName();
		}
		return string.Empty;
	}

	public DPSDifficulty GetDPSDifficulty(int dps) {
		// Look for the health multiplier
		int easyDps = Mathf.FloorToInt(dpsRequired * 1.2f);
		int normalDps = Mathf.FloorToInt(dpsRequired * 0.85f);
		int hardDps = Mathf.FloorToInt(dpsRequired * 0.6f);

		DPSDifficultyType type;
		if (dps >= easyDps) {
			type = DPSDifficultyType.Easy;
		} else if (dps >= normalDps) {
			type = DPSDifficultyType.Normal;
		} else if (dps >= hardDps) {
			type = DPSDifficultyType.Hard;
		} else {
			type = DPSDifficultyType.Extreme;
		}

		// Set up difficulty
		DPSDifficulty difficulty = new DPSDifficulty();
		difficulty.type = type;
		switch (type) {
			case DPSDifficultyType.Easy:
				// Easy and Normal share the same multiplier and differ only in label and color.
				difficulty.enemyHealthMult = 1.0f;
				difficulty.localizedName = LanguageManager.Instance.GetTextValue("StageEasy");
				difficulty.color = ColorConverter.HexToColor("57A100FF");
				break;
			case DPSDifficultyType.Normal:
				difficulty.enemyHealthMult = 1.0f;
				difficulty.localizedName = LanguageManager.Instance.GetTextValue("StageNormal");
				difficulty.color = ColorConverter.HexToColor("E8B300FF");
				break;
			case DPSDifficultyType.Hard:
				difficulty.enemyHealthMult = 1.3f;
				difficulty.localizedName = LanguageManager.Instance.GetTextValue("StageHard");
				difficulty.color = ColorConverter.HexToColor("C90000FF");
				break;
			case DPSDifficultyType.Extreme:
				difficulty.enemyHealthMult = 1.5f;
				difficulty.localizedName = LanguageManager.Instance.GetTextValue("StageExtreme");
				difficulty.color = ColorConverter.HexToColor("9500D6FF");
				break;
		}
		return difficulty;
	}

	// Calculates the multiplier to be applied to all the enemy health, based on the player DPS
	public int GetEnemyHealthMultiplier(int playerDPS) {
		DPSDifficulty difficulty = GetDPSDifficulty(playerDPS);

		// Calculate the equivalent health factor by multiplying the needed DPS with the fraction of the avg time
		// that the player spends shooting
		return Mathf.FloorToInt(dpsRequired * 0.5f * difficulty.enemyHealthMult);
	}

	// Returns the name of the category this stage belongs in the deltaDNA system
	public string GetDeltaDNACategory() {
		if (IsCampaign()) {
			return "historia";
		} else if (IsSpecialEvent()) {
			return "evento";
		}
		return string.Empty;
	}

	// Returns the main mission of this stage
	public StageMission GetMainMission() {
		if (IsCampaign()) {
			return campaign.mission1;
		} else if (IsSpecialEvent()) {
			return specialEvent.mission;
		}
		return null;
	}

	// Returns the goal type for the deltaDNA system
	public string GetDeltaDNAGoalType() {
		StageMission mission1 = GetMainMission();
		// This requires a main mission with data. GetMainMission returns null for a stage of
		// neither type.
		switch (mission1.data.category) {
		case MissionData.MissionCategory.Boss:
			return "jefe";
		case MissionData.MissionCategory.Defuse:
			return "bomba";
		case MissionData.MissionCategory.Pursuit:
			return "supervivencia_persecucion";
		case MissionData.MissionCategory.Convoy:
			return "supervivencia_escolta";
		case MissionData.MissionCategory.Prisoners:
			return "prisioneros";
		default:
			return "supervivencia";
		}
	}

	// Returns the goal target for the deltaDNA system
	public int GetDeltaDNAGoalTarget() {
		StageMission mission1 = GetMainMission();
		switch (mission1.data.category) {
		case MissionData.MissionCategory.Boss:
			return 100;		// Boss is 100% health (at least it should!)
		case MissionData.MissionCategory.Defuse:
			return mission1.arg1;
		case MissionData.MissionCategory.Pursuit:
			return mission1.arg1;
		case MissionData.MissionCategory.Prisoners:
			return mission1.arg1;
		// Convoy and every other category fall through to the squadron count.
		default:
			return GetNumSquadrons();
		}
	}

	// Returns the difficulty as registered in DeltaDNA
	public int GetDeltaDNADifficulty() {
		if (IsCampaign()) {
			return 1;
		} else if (IsSpecialEvent()) {
			return specialEvent.energyCost;
		}
		return 1;
	}

	// Returns the level for the deltaDNA system
	public string GetDeltaDNALabel() {
		if (IsCampaign()) {
			return string.Format("{0}-{1}", campaign.region, campaign.order);
		} else if (IsSpecialEvent()) {
			return specialEvent.specialEvent.ident;
		}
		return string.Empty;
	}

	// Returns the name for the deltanDNA system
	public string GetDeltaDNAName(bool previouslyCompleted) {
		string category = GetDeltaDNACategory();
		string label = GetDeltaDNALabel();
		int difficulty = GetDeltaDNADifficulty();
		string goal = GetDeltaDNAGoalType();
		// The bool is formatted as True or False. For example, campaign region 2, order 3, not
		// completed, with a Boss main mission gives "historia_1_False_jefe_2-3".
		return string.Format("{0}_{1}_{2}_{3}_{4}", category, difficulty, previouslyCompleted, goal, label);
	}

	// Estimates the length of this stage
	public int GetApproxDuration() {
		float duration = 0;
		for (int i = 0; i < enemies.Count; i++) {
			StageEnemyGroup eGroup = enemies[i];
			// The integer length is divided by a float, so nothing is truncated per group; only
			// the final sum is. startOffset is not included. For example, lengths 10 and 20 at
			// avgSpeed 7 give 4.28, which is returned as 4.
			duration += eGroup.length / avgSpeed;
		}

		return (int)duration;
	}

	// Returns the number of enemies in this level (of a certain type)
	public int GetNumEnemiesByType(Enemy.Type type) {
		int count = 0;
		for (int i = 0; i < enemies.Count; i++) {
			StageEnemyGroup eGroup = enemies[i];
			if (eGroup.type == type) {
				// This sums enemy counts, not groups.
				count += eGroup.num;
			}
		}
		return count;
	}

    // Calculate the number of units needed to destroy this stage
    public int GetTotalEnemyHealthUnits(bool includeNonTargetEnemies = false)
    {
		// Add the health units needed to kill every enemy
		int health = 0;
		for (int i = 0; i < enemies.Count; i++) {
			StageEnemyGroup eGroup = enemies[i];
			EnemyData eData = InventoryData.instance.GetEnemyByType(eGroup.type);
			if (eData != null) {
				// If enemy is a not a target (pick or water enemies), skip it if we were asked to
				if (!includeNonTargetEnemies && eData.prefabs.Length > 0) {
					Enemy e = eData.prefabs[0].GetComponent<Enemy>();
					if (e != null && !e.canBeTargeted) {
						continue;
					}
				}

				// The value is truncated per group, so fractions are lost per group: healthFactor
				// 1.5 with num 3 adds 4.
				health += (int)(eData.healthFactor * eGroup.num);
			}
		}
		return health;
	}

	// Calculate the health needed to kill all the enemies in this level
	public int GetTotalEnemyHealth() {
		int units = GetTotalEnemyHealthUnits();
		// Passing dpsRequired as the player DPS always lands on Easy or Normal, both with
		// multiplier 1. So this returns units × floor(dpsRequired × 0.5), and dpsRequired 100
		// gives units × 50.
		return units * GetEnemyHealthMultiplier(dpsRequired);
	}

	// Calculate the amount of money all the enemies from this stage can drop (in the "no summer" version,
	// do not include the money from water enemies)
	public int GetTotalEnemyMoney(bool includeWaterEnemies = false) {
		// Add the coins dropped by every enemy
		int coins = 0;
		for (int i = 0; i < enemies.Count; i++) {
			StageEnemyGroup eGroup = enemies[i];
			EnemyData eData = InventoryData.instance.GetEnemyByType(eGroup.type);
			if (eData != null) {
				// Don't include water enemies
				if (!includeWaterEnemies && (eData.group == Enemy.GroupType.WaterPassthrough || eData.group == Enemy.GroupType.WaterStay)) {
					continue;
				}

				coins += eData.coins * eGroup.num;
			}
		}
		return coins;
	}

	// Returns the total length, in holy units, that enemies will have to go until completing this campaign stage
	public int GetTotalLength() {
		// Unlike GetApproxDuration, this includes startOffset: an offset of 20 with lengths 10 and
		// 10 gives 40.
		int totalLength = startOffset;
		for (int i = 0; i < enemies.Count; i++) {
			StageEnemyGroup eGroup = enemies[i];
			totalLength += eGroup.length;
		}
		return totalLength;
	}

	// How many enemies this stage contains?
	public int GetTotalEnemies(bool onlyThoseWhoCountAsKills = true) {
		int enemies = 0;
		for (int i = 0; i < this.enemies.Count; i++) {
			StageEnemyGroup eGroup = this.enemies[i];
			EnemyData eData = InventoryData.instance.GetEnemyByType(eGroup.type);
			// Groups whose type has no EnemyData are skipped even when onlyThoseWhoCountAsKills is
			// false.
			if (eData != null) {
				if(!onlyThoseWhoCountAsKills || eData.countAsKill) {
					enemies += this.enemies[i].num;
				}
			}
		}
		return enemies;
	}

	// Returns the number of expected squadrons
	public int GetNumSquadrons() {
		switch (spawnType) {
			case SpawnType.StaticSquadron:
				// Static squadron by definition, should be at least one
				int num = 1;

				// Count how many enemy groups that defines a new squadron
				for (int i = 1; i < enemies.Count; i++) {
					if (enemies[i].isNewSquadron) {
						num++;
					}
				}
				return num;

			case SpawnType.RandomSquadron:
				return numRandomSquadrons;

			case SpawnType.Endless:
				return 1;
		}

		return 1;
	}

	// Returns the max health units per second the player will need throughout this stage.
	public float GetMaxSquadronHealthPerSecond(bool useHealthMult = true) {
		// Calculate the amount of health-units per squadron
		float numUnits = 0;
		float squadronLength = 0;
		float maxUnitsPerSecond = 0;
		for (int i = 0; i < enemies.Count; i++) {
			StageEnemyGroup eGroup = enemies[i];
			EnemyData eData = InventoryData.instance.GetEnemyByType(eGroup.type);
			if(eData != null) {
				// If this is a new squadron, process the previous one...
				if (eGroup.isNewSquadron && squadronLength > 0) {
					// This divides by length in holy units; avgSpeed is not applied. For example,
					// 10 units over 20 and 6 units over 10 give 0.5 and 0.6, so the max is 0.6.
					float unitsPerSecond = numUnits / squadronLength;
					maxUnitsPerSecond = Mathf.Max(unitsPerSecond, maxUnitsPerSecond);
					numUnits = 0;
					squadronLength = 0;
				}

				// Process this group...
				// Squadron health = health * time to travel 1 hu
				// (since distance is proportional to speed and we assume speed is constant, time = distance/speed) 
				numUnits += eData.healthFactor * eGroup.num;
				squadronLength += eGroup.length;
			}
		}

		// Process the last squadron
		if (squadronLength > 0) {
			float unitsPerSecond = numUnits / squadronLength;
			maxUnitsPerSecond = Mathf.Max(unitsPerSecond, maxUnitsPerSecond);
			numUnits = 0;
			squadronLength = 0;
		}

		if (useHealthMult) {
			// This uses the same integer multiplier as GetTotalEnemyHealth, so with dpsRequired 0
			// the result becomes 0.
			maxUnitsPerSecond *= GetEnemyHealthMultiplier(dpsRequired);
		}

		return maxUnitsPerSecond;
	}

	// Returns the average health units per second the player will need throughout this stage.
	public float GetAvgSquadronHealthPerSecond(bool useHealthMult = true) {
		// Calculate the amount of health-units per squadron
		float numUnits = 0;
		float squadronLength = 0;
		float accIntakeUnitsPerSecond = 0;
		int numSquads = 0;
		for (int i = 0; i < enemies.Count; i++) {
			StageEnemyGroup eGroup = enemies[i];
			EnemyData eData = InventoryData.instance.GetEnemyByType(eGroup.type);
			if(eData != null) {
				// If this is a new squadron, process the previous one...
				if (eGroup.isNewSquadron && squadronLength > 0) {
					// Each squadron weighs the same regardless of its length. The same example
					// gives (0.5 + 0.6) / 2 = 0.55.
					accIntakeUnitsPerSecond += numUnits / squadronLength;
					numSquads ++;
					numUnits = 0;
					squadronLength = 0;
				}

				// Process this group...
				// Squadron health = health * time to travel 1 hu
				// (since distance is proportional to speed and we assume speed is constant, time = distance/speed) 
				numUnits += eData.healthFactor * eGroup.num;
				squadronLength += eGroup.length;
			}
		}

		// Process the last squadron
		if (squadronLength > 0) {
			accIntakeUnitsPerSecond += numUnits / squadronLength;
			numSquads ++;
			numUnits = 0;
			squadronLength = 0;
		}

		if (useHealthMult) {
			// Scaling the sum before dividing gives the same result as scaling the average.
			accIntakeUnitsPerSecond *= GetEnemyHealthMultiplier(dpsRequired);
		}

		if (numSquads > 0) {
			return accIntakeUnitsPerSecond / numSquads;
		}

		// Reached when no squadron has length.
		return 0;
	}

	// Check data consistency
	public string CheckErrors() {
		StageData level = this;
		StageMission mission1 = level.GetMainMission();
		// This stays empty when the stage is consistent. Each problem is appended on its own line,
		// starting with a newline.
		string errors = string.Empty;
		if (mission1 == null) {				// This should never happen
			errors += "\nMisión principal nula";
		} else if (mission1.data == null) {		// This should never happen
			errors += "\nDatos de misión nulos";
		} else {
			// Offline error checks
			switch (mission1.data.category) {
				case MissionData.MissionCategory.Time:
				if (mission1.arg1 <= 0) {
                    errors += "\nTiempo no definido";
				}
				break;

				case MissionData.MissionCategory.Defuse:
				if (mission1.arg1 <= 0) {
					errors += "\nBombas no definidas";
				} else {
					int requiredBombs = mission1.arg1;
					// This counts matching groups, not their num, so one group with num 5 counts
					// as one defuser. Only wooden surprise boxes carrying ItemDefuser count.
					int num = 0;
					for (int i = 0; i < level.enemies.Count; i++) {
						StageEnemyGroup enemyGroup = level.enemies[i];
						if (enemyGroup.type == Enemy.Type.SurpriseBoxWood && enemyGroup.extraData.type == Enemy.ExtraData.Type.ItemDefuser) {
							num ++;
						}
					}

                    if (num < requiredBombs)
                    {
						errors += string.Format("\nNúmero de desactivadores insuficiente (faltan {0})", requiredBombs - num);
					}
				}
				break;

				case MissionData.MissionCategory.Prisoners:
				if (mission1.arg1 <= 0) {
					errors += "\nPrisioneros no definidos";
				} else {
					int requiredPrisoners = mission1.arg1;
					// The same per-group counting applies to the three prisoner types.
					int num = 0;
					for (int i = 0; i < level.enemies.Count; i++) {
						StageEnemyGroup enemyGroup = level.enemies[i];
						if (enemyGroup.type == Enemy.Type.PrisionerBoat || enemyGroup.type == Enemy.Type.PrisionerPlane || enemyGroup.type == Enemy.Type.PrisionerTruck) {
							num ++;
						}
					}

					if (num < requiredPrisoners) {
						errors += string.Format("\nNúmero de prisioneros insuficiente (faltan {0})", requiredPrisoners - num);
					}
				}
				break;

				case MissionData.MissionCategory.Boss:
				if (mission1.arg1 <= 0) {
					errors += "\nBoss no definido";
				}
				break;

				default:
				break;
			}
		}

		if (level.IsCampaign()) {
			if (level.campaign.mission2 == null || level.campaign.mission3 == null) {
				errors += "\nMisiones secundarias no definidas";
			}
			if (level.campaign.order <= 0 || level.campaign.region <= 0) {
				errors += "\nRegión ó orden de fase incorrecto";
			}
		} else if (level.IsSpecialEvent()) {
			// Check special event data
			if (level.specialEvent == null) {
				errors += "\nEvento special no definido";
			}
			if (level.specialEvent.mission == null) {
				errors += "\nMisión no definida";
			}
			if (level.specialEvent.numPrizes <= 0) {
				errors += "\nNúmero de premios no definido";
			}
			if (level.specialEvent.energyCost <= 0) {
				errors += "\nEnergía no definida";
			}
		}

		// Check enemy data
		for (int i = 0; i < level.enemies.Count; i++) {
			StageEnemyGroup enemyGroup = level.enemies[i];
            int firstArg = 0;
            // A value that does not parse leaves firstArg at 0, which is then reported as missing.
            // The number in each message is the index in enemies.
            int.TryParse(enemyGroup.extraData.value, out firstArg);
			if (enemyGroup.type == Enemy.Type.SurpriseBoxWood) {
				switch (enemyGroup.extraData.type) {
					case Enemy.ExtraData.Type.ItemGrenade:
					if (firstArg <= 0) {
						errors += "\nNúmero de bombas no definidas en caja " + i;
					}
					break;
					case Enemy.ExtraData.Type.ItemHealth:
					if (firstArg <= 0) {
						errors += "\nNúmero de vidas no definidas en caja " + i;
					}
					break;
					case Enemy.ExtraData.Type.ItemVehicle:
					if (firstArg <= 0) {
						errors += "\nVehículo no definido en " + i;
					}
					break;
				}
			}
		}

		return errors;
	}

	// Level seed for random generation
	public int GetRandomSeed() {
		if (IsCampaign()) {
			// For example, region 2 and order 3 give 203. Orders of 100 or more overlap the next
			// region.
			return campaign.region * 100 + campaign.order;
		} else if (IsSpecialEvent()) {
			string ident = specialEvent.specialEvent.ident;
			int num = 0;
			for (int i = 0; i < ident.Length; i++) {
				// char.GetNumericValue returns -1 for non-numeric characters, so each letter
				// subtracts 1: ident "ev12" gives -1 - 1 + 1 + 2 = 1. Idents with the same mix of
				// characters share a seed.
				num += (int)char.GetNumericValue(ident, i);
			}
			return num;
		}
		return 0;
	}

	// Sprite of the stage
	public Sprite GetIcon() {
		StageMission mission = GetMainMission();
		// This requires a main mission with data. For Pursuit, it also requires an inventory entry
		// for startVehicle.
		if (mission.data.category == MissionData.MissionCategory.Pursuit) {
			// Special case where the main mission of the stage uses the vehicle icon
			return InventoryData.instance.GetVehicleByType(startVehicle).icon;
		}
		return mission.data.icon;
	}

	// Sprite of the stage
	public Sprite GetSmallIcon() {
		return GetMainMission().data.smallIcon;
	}
}
