/*
 * Defines the contract for enemy spawners, which are called with a travelled distance. The nested
 * EnemyInterval spreads one group's enemies over a distance range, each at a randomised point
 * within its own share of that range. It hands out at most one enemy per call as the distance
 * moves forward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class EnemySpawner
{
    public class EnemyInterval {
        private int _fromDistance;
        private int _toDistance;
        private int _currentIndex;
        private StageEnemyGroup _group;
        private float[] _spawns;

        public EnemyInterval(int fromDistance, int toDistance, StageEnemyGroup group) {
            _fromDistance = fromDistance;
            _toDistance = toDistance;
            // The group is copied into a new StageEnemyGroup instead of keeping the passed
            // reference.
            _group = new StageEnemyGroup(group);
            CalcSpawns();
        }

        public StageEnemyGroup group {
            get {
                return _group;
            }
        }

        private void CalcSpawns() {
            _spawns = new float[_group.num];

            float capacity = 1.0f / _group.num;

            for (int i = 0; i < _group.num; i++) {
                // Spawn point i lies at (i + r) / num with r in [0, 0.6]. With num 4, i 2 and r
                // 0.3 it is 0.575, so each point stays inside its own quarter and the points rise
                // in order.
                _spawns[i] = capacity * (i + UnityEngine.Random.Range(0.0f, 0.6f));
            }
        }

        private int GetIndexForDistance(float distance) {
            if (distance < _fromDistance) {
                return -1; // disables
            }

            // InverseLerp clamps to 0..1, and the loop returns the highest index whose point has
            // been passed.
            float diff = Mathf.InverseLerp(_fromDistance, _toDistance, distance);
            for (int i = _spawns.Length - 1; i >= 0; i--) {
                if (diff >= _spawns[i]) {
                    return i;
                }
            }

            return -1;
        }

        public bool IsNewSquadron() {
            return _group.isNewSquadron;
        }

        public int GetNumRemainingEnemies() {
            return Mathf.Max(0, _group.num - _currentIndex);
        }

        public void SpawnEnemy(float distance) {
            int index = this.GetIndexForDistance(distance);
            // Only one enemy comes out per call, so when several points are passed at once the
            // rest follow on later calls.
            if (index >= _currentIndex) {
                EnemyManager.instance.InstantiateEnemy(_group.type, _group.extraData);
                _currentIndex++;
            }
        }
    }

    public abstract void SpawnEnemy(float distance);
    public abstract float GetSpawnDistance();
    public abstract int GetNumRemainingEnemies();
    public abstract int GetNumSquadrons();
    public abstract int GetNumSquadronsCleared();

    public abstract List<EnemyInterval> GetEnemyIntervals();
}
