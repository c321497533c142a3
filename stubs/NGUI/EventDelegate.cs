// Stand-in for NGUI's EventDelegate: a callback that a trigger list runs.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback _callback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    /// <summary>
    /// A null list throws here, while NGUI's Execute skips it.
    /// </summary>
    internal static void Execute(List<EventDelegate> list)
    {
        foreach (var del in list.ToArray())
        {
            if (del._callback != null)
                del._callback();
        }
    }
}

public static class NGUIText
{
    public enum Alignment
    {
        Automatic
    }
}

public static class RealTime
{
    public static float time
    {
        get { return UnityEngine.Time.realtimeSinceStartup; }
    }
}
