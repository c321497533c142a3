namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// State of a bubble on the board.
    /// </summary>
    public enum BubbleState
    {
        def,
        Normal,
        Move,
        Return,
        Down,
        WillFall,
        Fall,
        Disappar,
        Effect,
        Breth
    }
}
