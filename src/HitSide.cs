/// <summary>
/// The side of a crossing that the bus enters from.
/// </summary>
public enum HitSide
{
    Left,
    Right,
    Top,
    Bottom
}
