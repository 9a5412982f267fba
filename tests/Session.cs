using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the start joins it: a fresh load of the host, the game and the engine stand-in
/// (the scripts keep state in statics), a fresh data folder and a fixed seed. Commands are the
/// start's own; Send is the Android side calling a game object by name.
/// </summary>
public sealed class Session
{
    private static readonly string[] Own = { "Example", "Game", "UnityEngine", "LitJson", "StbImageSharp" };
    private readonly Assembly host;
    private readonly Assembly engine;
    public readonly string DataDir;

    /// <summary>The game reaches the promotion server through http_proxy and https_proxy on this port.</summary>
    public const int PromoPort = 18765;

    public Session(string dataDir = null)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + PromoPort);
        Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + PromoPort);
        AssemblyLoadContext context = new OwnContext();
        host = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        engine = context.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
        Boot = Capture(() => host.GetType("Program").GetMethod("Boot").Invoke(null, new object[] { new[] { "--seed", "1" } }));
    }

    /// <summary>What the start printed while it booted.</summary>
    public readonly string Boot;

    /// <summary>Runs the start's commands, one a line, and returns what they printed.</summary>
    public string Play(string commands)
    {
        MethodInfo execute = host.GetType("Program").GetMethod("Execute");
        return Capture(() =>
        {
            foreach (string line in commands.Split('\n'))
            {
                execute.Invoke(null, new object[] { line.Trim() });
            }
        });
    }

    /// <summary>A message from the Android side to the named object, then a frame.</summary>
    public string Send(string objectName, string method, string arg)
    {
        Type gameObject = engine.GetType("UnityEngine.GameObject");
        object target = gameObject.GetMethod("Find").Invoke(null, new object[] { objectName });
        Assert.NotNull(target);
        return Capture(() =>
        {
            gameObject.GetMethod("SendMessage", new[] { typeof(string), typeof(object) }).Invoke(target, new object[] { method, arg });
            engine.GetType("UnityEngine.EngineHost").GetMethod("Frame").Invoke(null, null);
        });
    }

    /// <summary>A static member of a game or engine class, e.g. Get("PlayerManager", "Instance").</summary>
    public dynamic Get(string type, string member)
    {
        MemberInfo m = Type(type).GetMember(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)[0];
        return m is FieldInfo f ? f.GetValue(null) : ((PropertyInfo)m).GetValue(null);
    }

    /// <summary>A type of the session's own copy of the game or engine.</summary>
    public Type Type(string name) =>
        AssemblyLoadContext.GetLoadContext(host).Assemblies.Select(a => a.GetType(name)).First(t => t != null);

    /// <summary>What the action printed.</summary>
    public static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    /// <summary>
    /// Loads the session's own assemblies itself: a context's Resolving event comes too late, as
    /// the default context hands out its shared copies (the tests reference them) first.
    /// </summary>
    private sealed class OwnContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name) => Array.IndexOf(Own, name.Name) < 0 ? null
            : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
    }
}
