using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Campaign mode: the stage's enemy groups come in order, each spread over its own length of
/// distance, one after the other. A group marked isNewSquadron starts a new squadron, which waits
/// until the one before it is cleared: all its enemies spawned and none left in the scene. Then
/// onEnemySquadronCleared is raised and the next squadron starts at the current distance.
/// </summary>
public class EnemySpawnerStaticSquadrons : EnemySpawner
{
    private List<List<StageEnemyGroup>> _squadrons = new List<List<StageEnemyGroup>>();
    private List<EnemySpawner.EnemyInterval> _intervals = new List<EnemySpawner.EnemyInterval>();
    private int _currentSquadron = -1;
    private int _numSquadronsCleared;
    private int _startOffset;
    private int _squadronEndDistance;

    public EnemySpawnerStaticSquadrons(List<StageEnemyGroup> enemies, int startOffset)
    {
        _startOffset = startOffset;

        for (int i = 0; i < enemies.Count; i++)
        {
            // The first group always starts a squadron, as StageData.GetNumSquadrons counts them.
            if (i == 0 || enemies[i].isNewSquadron)
            {
                _squadrons.Add(new List<StageEnemyGroup>());
            }
            _squadrons[_squadrons.Count - 1].Add(enemies[i]);
        }
    }

    public override void SpawnEnemy(float distance)
    {
        if (_intervals.Count > 0 && GetNumRemainingEnemiesInIntervals() == 0)
        {
            // Everything in this squadron has spawned: it is cleared once the scene is empty.
            if (EnemyManager.instance.GetEnemiesInScene().Length > 0)
            {
                return;
            }

            _intervals.Clear();
            _numSquadronsCleared++;
            EventManager.instance.onEnemySquadronCleared.Invoke();
        }

        if (_intervals.Count == 0)
        {
            if (_currentSquadron + 1 >= _squadrons.Count)
            {
                return;
            }
            StartSquadron(_currentSquadron + 1, distance);
        }

        Mission mainMission = GameManager.instance.mainMission;
        // Spawning pauses after the main mission completes unless its data allows more.
        if (!mainMission.isComplete || mainMission.data.allowEnemiesSpawnAfterComplete)
        {
            for (int i = 0; i < _intervals.Count; i++)
            {
                _intervals[i].SpawnEnemy(distance);
            }
        }
    }

    /// <summary>
    /// Lays the squadron's groups one after another from the current distance. The start offset
    /// applies only to the first squadron.
    /// </summary>
    private void StartSquadron(int index, float distance)
    {
        _currentSquadron = index;

        int from = _startOffset + Mathf.CeilToInt(distance);
        _startOffset = 0;

        List<StageEnemyGroup> squadron = _squadrons[index];
        for (int i = 0; i < squadron.Count; i++)
        {
            int to = from + squadron[i].length;
            _intervals.Add(new EnemySpawner.EnemyInterval(from, to, squadron[i]));
            from = to;
        }
        _squadronEndDistance = from;
    }

    private int GetNumRemainingEnemiesInIntervals()
    {
        int num = 0;
        for (int i = 0; i < _intervals.Count; i++)
        {
            num += _intervals[i].GetNumRemainingEnemies();
        }
        return num;
    }

    /// <summary>
    /// Distance at which the last enemy is due if every squadron is cleared as soon as it has
    /// spawned.
    /// </summary>
    public override float GetSpawnDistance()
    {
        int distance = (_currentSquadron < 0) ? _startOffset : _squadronEndDistance;
        for (int i = _currentSquadron + 1; i < _squadrons.Count; i++)
        {
            for (int j = 0; j < _squadrons[i].Count; j++)
            {
                distance += _squadrons[i][j].length;
            }
        }
        return distance;
    }

    /// <summary>
    /// Enemies not spawned yet, in this squadron and the ones to come.
    /// </summary>
    public override int GetNumRemainingEnemies()
    {
        int num = GetNumRemainingEnemiesInIntervals();
        for (int i = _currentSquadron + 1; i < _squadrons.Count; i++)
        {
            for (int j = 0; j < _squadrons[i].Count; j++)
            {
                num += Mathf.Max(0, _squadrons[i][j].num);
            }
        }
        return num;
    }

    public override int GetNumSquadrons()
    {
        return _squadrons.Count;
    }

    public override int GetNumSquadronsCleared()
    {
        return _numSquadronsCleared;
    }

    public override List<EnemySpawner.EnemyInterval> GetEnemyIntervals()
    {
        return new List<EnemySpawner.EnemyInterval>(_intervals);
    }
}
