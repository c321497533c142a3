namespace Assets.Scripts.Data
{
    /// <summary>
    /// Playable characters; parsed from RoleBatteryData.RoleSelected.Name.
    /// </summary>
    public enum RoleType
    {
        Roundy,
        Paopao,
        Longqi
    }
}
