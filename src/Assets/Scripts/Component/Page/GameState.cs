namespace Assets.Scripts.Component.Page
{
    /// <summary>
    /// State of a running game.
    /// </summary>
    public enum GameState
    {
        Ready,
        Start,
        Playing,
        WillOver,
        GameOver
    }
}
