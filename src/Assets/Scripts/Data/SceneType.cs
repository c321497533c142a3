namespace Assets.Scripts.Data
{
    /// <summary>
    /// Game scene style; parsed from RoleBatteryData.SceneSelected.Name.
    /// </summary>
    public enum SceneType
    {
        Default,
        classic,
        JUNGLE
    }
}
