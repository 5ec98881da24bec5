using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs a test body in a fresh load of the game and its stand-ins, so that every start begins with the
// static state a new process has (the game keeps its singletons and settings in statics), over a new
// empty data folder.
public static class Sandbox
{
    class GameContext : AssemblyLoadContext
    {
        readonly string mFolder;

        public GameContext(string folder) : base(isCollectible: false)
        {
            mFolder = folder;
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(mFolder, name.Name + ".dll");
            bool own = name.Name == "Game" || name.Name == "Stubs" || name.Name == typeof(Sandbox).Assembly.GetName().Name;
            return own && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    /// <summary>Runs the static method <paramref name="body"/> of <paramref name="type"/> in a fresh load.</summary>
    public static void Run(Type type, string body, string dataPath = null)
    {
        string folder = Path.GetDirectoryName(typeof(Sandbox).Assembly.Location);
        var context = new GameContext(folder);
        Assembly tests = context.LoadFromAssemblyPath(typeof(Sandbox).Assembly.Location);
        Assembly stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
        stubs.GetType("UnityEngine.Player").GetProperty("DataPath").SetValue(null, dataPath ?? NewDataFolder());
        Type server = stubs.GetType("RestServer");
        server.GetMethod("Start").Invoke(null, null);
        try
        {
            tests.GetType(type.FullName).GetMethod(body, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            server.GetMethod("Stop").Invoke(null, null);
        }
    }

    public static string NewDataFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }
}
