namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// Bubble colours, special bubbles and props; Null is unset.
    /// </summary>
    public enum BubbleKind
    {
        Null,
        Yellow,
        Red,
        Blue,
        Green,
        Dark,
        Purple,
        Orange,
        LightBlue,
        LightRed,
        Air,
        Wood,
        Money,
        Special,
        ElectricEffect,
        Bomb,
        ProSep,
        ProBom,
        PropLightning
    }
}
