/// <summary>
/// Native ad network.
/// </summary>
public enum NativeType
{
    Facebook,
    Admob
}
