using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random mode: count squadrons, each made of groups picked at random from the stage's enemy
/// groups, as many as the stage has per squadron on average (at least one). They then come as
/// static squadrons do.
/// </summary>
public class EnemySpawnerRandomSquadrons : EnemySpawnerStaticSquadrons
{
    public EnemySpawnerRandomSquadrons(List<StageEnemyGroup> enemies, int count, int startOffset)
        : base(CreateSquadrons(enemies, count), startOffset)
    {
    }

    private static List<StageEnemyGroup> CreateSquadrons(List<StageEnemyGroup> enemies, int count)
    {
        List<StageEnemyGroup> groups = new List<StageEnemyGroup>();
        if (enemies.Count == 0 || count <= 0)
        {
            return groups;
        }

        int groupsPerSquadron = Mathf.Max(1, Mathf.RoundToInt((float)enemies.Count / count));
        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < groupsPerSquadron; j++)
            {
                StageEnemyGroup group = new StageEnemyGroup(enemies[Random.Range(0, enemies.Count)]);
                group.isNewSquadron = (j == 0);
                groups.Add(group);
            }
        }
        return groups;
    }
}
