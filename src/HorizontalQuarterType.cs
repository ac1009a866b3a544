/// <summary>
/// How a VerticalStayMovement picks its HorizontalQuarter: as set, at random, or at random among
/// the slots not taken by an enemy of the same type.
/// </summary>
public enum HorizontalQuarterType
{
    Manual,
    Random,
    RandomWithSameEnemyType
}
