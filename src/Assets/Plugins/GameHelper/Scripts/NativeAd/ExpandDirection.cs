/// <summary>
/// Direction in which the AdChoices icon expands.
/// </summary>
public enum ExpandDirection
{
    TopToLeft,
    TopToRight,
    BottomToLeft,
    BottomToRight
}
