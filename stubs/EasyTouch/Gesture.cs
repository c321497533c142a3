// Stand-in for EasyTouch's Gesture (global): the swipe direction of a gesture.
public class Gesture
{
    public EasyTouch.SwipeType swipe;
}
