/*
 * Spawns enemies without end by picking one weighted random group at a time and turning it into a
 * single EnemyInterval. Calls alternate between choosing a group when no interval exists and
 * feeding distance to the current interval. Once that interval has no enemies left, it is dropped.
 * The count-based overrides return fixed values.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnerEndless : EnemySpawner
{
    public class EnemyRandom {
        public EnemyData data;
        public Enemy.ExtraData extraData;
        public int probability = 1;

        public EnemyRandom(EnemyData data, Enemy.ExtraData extraData, int probability) {
            this.data = data;
            this.extraData = extraData;
            this.probability = probability;
        }
    }

    private EnemySpawner.EnemyInterval _currentInterval;
    private EnemyData _lastEnemySpawned;
    private int _startOffset;

    public List<EnemyRandom> _enemies = new List<EnemyRandom>();

    public EnemySpawnerEndless(List<StageEnemyGroup> enemies, int startOffset) {
        _startOffset = startOffset;

        InventoryData inventoryData = InventoryData.instance;
        for (int i = 0; i < enemies.Count; i++) {
            StageEnemyGroup group = enemies[i];
            EnemyData data = inventoryData.GetEnemyByType(group.type);
            // The group's num is reused as that enemy's pick weight.
            _enemies.Add(new EnemyRandom(data, group.extraData, group.num));
        }
    }

    public override void SpawnEnemy(float distance) {
        if (_currentInterval == null) {
            List<EnemyRandom> enemiesAvailable = new List<EnemyRandom>();

            GameObject[] gEnemies = EnemyManager.instance.GetEnemiesInScene();

            for (int i = 0; i < _enemies.Count; i++) {
                EnemyRandom enemyRandom = _enemies[i];

                // Entries whose data equals _lastEnemySpawned are skipped.
                if (enemyRandom.data == _lastEnemySpawned) {
                    continue;
                }

                // Enemies that allow squadrons are always candidates. Other enemies become
                // candidates only when no enemy in the scene shares their data.group.
                if (enemyRandom.data.isMultipleInSquadron) {
                    enemiesAvailable.Add(enemyRandom);
                }
                else {
                    bool isAvailable = false;
                    for (int j = 0; j < gEnemies.Length; j++) {
                        Enemy enemyInScene = gEnemies[j].GetComponent<Enemy>();
                        if (enemyInScene != null && enemyInScene.data.group == enemyRandom.data.group) {
                            isAvailable = true;
                            break;
                        }
                    }

                    if (!isAvailable) {
                        enemiesAvailable.Add(enemyRandom);
                    }
                }               
            }
            
            if (enemiesAvailable.Count > 0) {
                int sumProb = 0;
                for (int i = 0; i < enemiesAvailable.Count; i++) {
                    sumProb += enemiesAvailable[i].probability;
                }
                // The integer Range excludes its upper bound, so rand runs from 0 to sumProb
                // inclusive. With weights 2 and 3, rand 0 to 2 picks the first entry and 3 to 5
                // picks the second.
                int rand = UnityEngine.Random.Range(0, sumProb + 1);
                
                int current = 0;
                EnemyRandom enemyRandom = null;
                for (int i = 0; i < enemiesAvailable.Count; i++) {
                    current += enemiesAvailable[i].probability;
                    if (current >= rand) {
                        enemyRandom = enemiesAvailable[i];
                        break;
                    }
                }

                if (enemyRandom != null) {
                    int numSquadron = 1;
                    if (enemyRandom.data.isMultipleInstanceByDifficultyLerp) {
                        numSquadron = enemyRandom.data.multipleInstanceByDifficultyLerpRange.LerpByGameDifficulty();
                    }
                    else if (enemyRandom.data.isMultipleInSquadron) {
                        // The integer Range excludes its upper bound, so the squadron has from 2
                        // up to one less than the difficulty-lerped bound.
                        numSquadron = UnityEngine.Random.Range(2, new RangeInt(4, 8).LerpByGameDifficulty());
                    }
                    float squadronLength;
                    if (numSquadron > 1) {
                        // Squadrons span count times spacing, scaled by a random 0.85 to 1.25; a
                        // single enemy gets a span of 6 to 8.
                        squadronLength = numSquadron * enemyRandom.data.multipleInSquadronSpace * UnityEngine.Random.Range(0.85f, 1.25f);
                    }
                    else {
                        squadronLength = UnityEngine.Random.Range(6.0f, 8.0f);
                    }
                    
                    StageEnemyGroup stageEnemyGroup = new StageEnemyGroup();
                    stageEnemyGroup.isNewSquadron = false;
                    stageEnemyGroup.length = Mathf.CeilToInt(squadronLength);
                    stageEnemyGroup.num = numSquadron;
                    stageEnemyGroup.type = enemyRandom.data.type;
                    stageEnemyGroup.extraData = enemyRandom.extraData;

                    // For example, a startOffset of 20 and a distance of 100.3 give from 121, and
                    // a span of 7.2 then gives to 129.
                    int from = _startOffset + Mathf.CeilToInt(distance);
                    int to = from + Mathf.CeilToInt(squadronLength);

                    _currentInterval = new EnemyInterval(from, to, stageEnemyGroup);
                    // The offset is cleared, so only the first interval is pushed forward by it.
                    _startOffset = 0;
                }
            }
        }
        else {
            // The call that clears an exhausted interval spawns nothing; the next call chooses a
            // new group.
            if (_currentInterval.GetNumRemainingEnemies() == 0) {
                _currentInterval = null;
            }
            else {
                Mission mainMission = GameManager.instance.mainMission;
                // Spawning pauses while the main mission is complete, unless the mission's data
                // allows enemies after completion.
                if (!mainMission.isComplete || mainMission.data.allowEnemiesSpawnAfterComplete) {
                    _currentInterval.SpawnEnemy(distance);
                }
            }
        }
    }

    /// <summary>
    /// These overrides return constants instead of tracking spawn distance or squadron counts.
    /// </summary>
    public override float GetSpawnDistance() {
        return 0;
    }

    public override int GetNumRemainingEnemies() {
        return 1;
    }

    public override int GetNumSquadrons() {
        return 1;
    }

    public override int GetNumSquadronsCleared() {
        return 0;
    }

    public override List<EnemySpawner.EnemyInterval> GetEnemyIntervals()
    {
        if (_currentInterval != null) {
            // The returned list holds the current interval, or is empty when none is active.
            return new List<EnemyInterval>(1) { _currentInterval };
        }
        return new List<EnemyInterval>();
    }
}
