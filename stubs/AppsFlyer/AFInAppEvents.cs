// Stand-in for the AppsFlyer Unity plug-in (global AFInAppEvents): in-app event names.
public static class AFInAppEvents
{
    public const string CURRENCY = "af_currency";
    public const string REVENUE = "af_revenue";
    public const string QUANTITY = "af_quantity";
    public const string PURCHASE = "af_purchase";
}
