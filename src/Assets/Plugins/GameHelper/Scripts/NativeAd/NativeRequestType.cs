/// <summary>
/// Where a native ad is requested from.
/// </summary>
public enum NativeRequestType
{
    IAP,
    Gift,
    Package,
    Vole
}
