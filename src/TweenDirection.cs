/// <summary>
/// The side of the screen a UI part slides in from and out to.
/// </summary>
public enum TweenDirection
{
    VerticalUp,
    VerticalDown,
    HorizontalLeft,
    HorizontalRight
}
