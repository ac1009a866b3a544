/*
 * An asset describing one enemy kind: its type and group, prefabs, health multiplier, coin reward,
 * kill and mercy counting flags and squadron options, with a localized name looked up by keyName.
 */
using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "Enemy", menuName = "Data/Enemy", order = 1)]
public class EnemyData : ScriptableObject
{
    // Data.
    public bool boss;
    public bool isMultipleInSquadron;
    [ConditionalHide("isMultipleInSquadron", true, false)]
    public int multipleInSquadronSpace = 8;
    public bool isMultipleInstanceByDifficultyLerp;
    public bool countAsKill = true;
    public bool countAsMercy = true;
    [ConditionalHide("isMultipleInstanceByDifficultyLerp", true, false)]
    public RangeInt multipleInstanceByDifficultyLerpRange = new RangeInt(1, 5);
    public Enemy.Type type;
    public Enemy.GroupType group;
    public string keyName;
    public Transform[] prefabs;
    public string icon;
    /// <summary>
    /// Multiplier on health; 1.0 leaves it unchanged.
    /// </summary>
    public float healthFactor = 1.0f;

    public int coins = 1;

    public string GetLocalizedName()
    {
        return LanguageManager.Instance.GetTextValue(this.keyName);
    }

}
