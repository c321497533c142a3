// Stand-in for the AppsFlyer Unity plug-in (global AppsFlyer): no network; it records the calls it gets in Calls.
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    private const string StandInId = "0000000000000-0000000000000000000";

    public static readonly List<string> Calls = new List<string>();

    public static void init(string devKey)
    {
        Calls.Add("init(" + devKey + ")");
    }

    public static void setAppID(string appID)
    {
        Calls.Add("setAppID(" + appID + ")");
    }

    public static void setIsDebug(bool shouldEnable)
    {
        Calls.Add("setIsDebug(" + shouldEnable + ")");
    }

    public static void loadConversionData(string callbackObject)
    {
        Calls.Add("loadConversionData(" + callbackObject + ")");
    }

    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
    {
        Calls.Add("createValidateInAppListener(" + aObject + ", " + callbackMethod + ", " + callbackFailedMethod + ")");
    }

    public static void setCustomerUserID(string id)
    {
        Calls.Add("setCustomerUserID(" + id + ")");
    }

    public static string getAppsFlyerId()
    {
        Calls.Add("getAppsFlyerId()");
        // Returns a fixed id, unlike the real plug-in, which returns the device's AppsFlyer id.
        return StandInId;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string values = string.Join(", ", eventValues.Select(pair => pair.Key + "=" + pair.Value));
        Calls.Add("trackRichEvent(" + eventName + ", {" + values + "})");
    }
}
