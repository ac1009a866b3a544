/// <summary>
/// Horizontal slot of the screen where a VerticalStayMovement enemy shows up.
/// </summary>
public enum HorizontalQuarter
{
    FirstQuarter,
    SecondQuarter,
    ThirdQuarter,
    FourthQuarter,
    Center
}
