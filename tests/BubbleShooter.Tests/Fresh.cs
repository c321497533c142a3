using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BubbleShooter.Tests
{
    // Each test runs on a fresh copy of the game, the way a new process would start it: the game's static state
    // (singletons, settings, the engine's scene) lives in the assemblies, so they are loaded anew for each run.
    // A test method begins with "if (Fresh.Enter(this)) return;": the outer call loads the copies and runs the method
    // again inside them, where Enter returns false.
    public static class Fresh
    {
        static readonly string[] Own = { "BubbleShooter", "Stubs", "play", typeof(Fresh).Assembly.GetName().Name };

        sealed class Context : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                return Array.IndexOf(Own, name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            }
        }

        public static bool Enter(object test, [CallerMemberName] string method = null)
        {
            if (AssemblyLoadContext.GetLoadContext(typeof(Fresh).Assembly) != AssemblyLoadContext.Default)
                return false;
            string data = Path.Combine(Path.GetTempPath(), "bubble-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Run(test.GetType(), method, data);
            return true;
        }

        // Runs another method of the test class in a new copy of the game that shares this one's data folder: a later start.
        public static void Again(object test, string method)
        {
            Run(test.GetType(), method, Environment.GetEnvironmentVariable("BUBBLE_DATA_PATH"));
        }

        static void Run(Type type, string method, string data)
        {
            Environment.SetEnvironmentVariable("BUBBLE_DATA_PATH", data);
            Assembly copy = new Context().LoadFromAssemblyName(type.Assembly.GetName());
            Type copyType = copy.GetType(type.FullName);
            try
            {
                copyType.GetMethod(method).Invoke(Activator.CreateInstance(copyType), null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
