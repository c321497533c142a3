using System;

/// <summary>
/// Log to standard error; Debug only when BUBBLE_DEBUG is set.
/// </summary>
public static class Debugger
{
    public static void Debug(string fmt, params object[] args)
    {
        if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("BUBBLE_DEBUG")))
            Write(fmt, args);
    }

    public static void Error(string fmt, params object[] args)
    {
        Write(fmt, args);
    }

    private static void Write(string fmt, object[] args)
    {
        Console.Error.WriteLine(args.Length == 0 ? fmt : string.Format(fmt, args));
    }
}
