// Stand-in for the AppsFlyer Unity plug-in (global AppsFlyer): no network.
using System.Collections.Generic;

public static class AppsFlyer
{
    private const string StandInId = "0000000000000-0000000000000000000";

    public static void init(string devKey)
    {
    }

    public static void setAppID(string appID)
    {
    }

    public static void setIsDebug(bool shouldEnable)
    {
    }

    public static void loadConversionData(string callbackObject)
    {
    }

    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
    {
    }

    public static void setCustomerUserID(string id)
    {
    }

    public static string getAppsFlyerId()
    {
        return StandInId;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }
}
