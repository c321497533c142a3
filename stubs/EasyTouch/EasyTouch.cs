// Stand-in for EasyTouch (global EasyTouch): only its swipe directions; no gestures are detected.
public static class EasyTouch
{
    public enum SwipeType
    {
        Left,
        Right
    }
}
