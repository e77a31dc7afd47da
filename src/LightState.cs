/// <summary>
/// The lights of a traffic light, in the order of its sprites in the light's sequence, top to
/// bottom.
/// </summary>
public enum LightState
{
    Red,
    Yellow,
    Green
}
