/// <summary>
/// States of the popping mouse promo widget.
/// </summary>
public enum MouseState
{
    None,
    Stay,
    Up,
    UpDown,
    UnDiscover
}
