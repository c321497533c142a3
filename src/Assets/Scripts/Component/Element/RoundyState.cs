namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// Animation states of the player character.
    /// </summary>
    public enum RoundyState
    {
        def,
        Idle,
        Normal,
        Nervous,
        NervousThrow,
        Throw,
        Win,
        Fail
    }
}
