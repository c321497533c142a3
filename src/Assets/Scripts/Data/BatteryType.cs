namespace Assets.Scripts.Data
{
    /// <summary>
    /// Shooter (battery) kinds; parsed from RoleBatteryData.BatterySelected.Name.
    /// </summary>
    public enum BatteryType
    {
        bt1
    }
}
