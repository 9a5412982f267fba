// Stands in for the Unity player loop: frames of 0.02 s with their messages, coroutines and
// Invoke, scene loading, Time, Application, Screen, Input, Resources and Debug, and the
// EngineHost calls through which the host drives it all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static void RegisterScene(string name, Action fill) => Runtime.scenes.Add((name, fill));
        public static void LoadFirstScene() => Runtime.LoadScene(0);
        public static void Frame() => Runtime.Frame();

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Runtime.FrameTime); i > 0 && !QuitRequested; i--)
            {
                Runtime.Frame();
            }
        }

        public static void Tap(float x, float y) => Runtime.tap = new Vector2(x, y);
        public static List<string> GuiDrawn => Runtime.guiDrawn;
        public static bool QuitRequested { get; internal set; }
        public static string ActiveSceneName => SceneManagement.SceneManager.GetActiveScene().name;

        // A registered GameObject becomes a prefab (see MakePrefab).
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                MakePrefab(go);
            }
            Runtime.resources[path] = asset;
        }

        // Takes a root object out of the scenes as a prefab: it stays activeSelf but never wakes,
        // updates or is found, and outlives scene loads; its Instantiate copies live in the scene
        // and wake at once.
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParent(null, true);
            go.asset = true;
            return go;
        }

        public static IEnumerable<GameObject> RootObjects =>
            Runtime.objects.FindAll(go => go.transform.parentT == null && !go.asset);

        public static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour b in Runtime.Live(false))
            {
                Runtime.Send(b, message, arg);
            }
        }

        public static void PointerDown(GameObject go) =>
            Runtime.Pointer<EventSystems.IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e));

        public static void PointerUp(GameObject go) =>
            Runtime.Pointer<EventSystems.IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e));
    }

    internal static class Runtime
    {
        internal const float FrameTime = 0.02f;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(string name, Action fill)> scenes = new List<(string, Action)>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<(int frame, Action act)> later = new List<(int, Action)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static int activeScene = -1, pendingScene = -1;
        internal static bool loading, inEndOfFrame;
        internal static Vector2? tap;
        internal static List<string> guiDrawn = new List<string>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        internal static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly 0.02 s of unscaled time, so deltaTime is 0.02 × timeScale
            // (0.01 at a timeScale of 0.5), unlike Unity, where it follows the real length of each
            // frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.timeD += Time.deltaTime;
            // realtimeSinceStartup advances by 0.02 a frame rather than by wall-clock time as in
            // Unity, so it does not move within a frame.
            Time.realD += FrameTime;
            foreach (var l in later.FindAll(l => l.frame <= Time.frameCount))
            {
                later.Remove(l);
                Guard(l.act);
            }
            RunStarts();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame while timeScale is above zero, unlike
                // Unity, which runs it as many times as fixed steps fit into the elapsed time,
                // none included.
                ForEach("FixedUpdate");
                Physics.Step();
                RunStarts();
            }
            ForEach("Update");
            ResumeCoroutines(false);
            foreach (Invocation i in invokes.ToArray())
            {
                if (invokes.Contains(i) && i.due <= Time.timeD + 1e-6)
                {
                    if (i.repeat > 0)
                    {
                        i.due += i.repeat;
                    }
                    else
                    {
                        invokes.Remove(i);
                    }
                    Call(i.owner, i.method, null);
                }
            }
            ForEach("LateUpdate");
            guiDrawn = new List<string>();
            // OnGUI is sent once per frame here; Unity sends it once per GUI event, so several
            // times a frame.
            ForEach("OnGUI");
            tap = null;
            inEndOfFrame = true;
            ResumeCoroutines(true);
            inEndOfFrame = false;
            DestroyDue();
            if (pendingScene >= 0)
            {
                int s = pendingScene;
                pendingScene = -1;
                LoadScene(s);
            }
        }

        static void DestroyDue()
        {
            foreach (var d in destroys.FindAll(d => d.due <= Time.timeD + 1e-6))
            {
                destroys.Remove(d);
                Object.DestroyImmediate(d.obj);
            }
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Enabled, awoken behaviours on active objects, checked as the walk reaches them.
        internal static IEnumerable<MonoBehaviour> Live(bool enabledOnly = true)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed && (b.enabled || !enabledOnly) && go.activeInHierarchy)
                    {
                        yield return b;
                    }
                }
            }
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour b in Live())
                {
                    if (!b.started)
                    {
                        b.started = again = true;
                        Send(b, "Start");
                    }
                }
            }
        }

        static void ForEach(string message)
        {
            foreach (MonoBehaviour b in Live())
            {
                if (b.started)
                {
                    Send(b, message);
                }
            }
        }

        // The method a message calls: on the most derived type that declares the name, private
        // ones too; with an argument, the one-parameter overload is preferred, without one only a
        // parameterless method answers.
        static MethodInfo Method(Type type, string name, bool arg)
        {
            if (!cache.TryGetValue((type, name, arg), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo zero = null, one = null;
                    foreach (MethodInfo mi in t.GetMethods(All))
                    {
                        if (mi.Name == name && !mi.IsGenericMethodDefinition)
                        {
                            int n = mi.GetParameters().Length;
                            zero = n == 0 ? mi : zero;
                            one = n == 1 ? mi : one;
                        }
                    }
                    m = arg ? one ?? zero : zero;
                }
                cache[(type, name, arg)] = m;
            }
            return m;
        }

        internal static bool Send(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name, arg != null);
            if (m != null)
            {
                Invoke(b, m, arg);
            }
            return m != null;
        }

        internal static object Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Method(b.GetType(), name, arg != null);
            if (m == null)
            {
                Debug.LogError("Trying to call " + name + " on " + b.GetType().Name + ": no such method");
                return null;
            }
            return Invoke(b, m, arg);
        }

        static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Pointer<T>(GameObject go, Action<T, EventSystems.PointerEventData> call)
        {
            for (Transform t = go.transform; t != null; t = t.parentT)
            {
                T[] handlers = t.gameObject.GetComponents<T>();
                foreach (T h in handlers)
                {
                    Guard(() => call(h, new EventSystems.PointerEventData(null)));
                }
                if (handlers.Length > 0)
                {
                    return;
                }
            }
        }

        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentT == null && !go.kept && !go.asset)
                {
                    go.DestroyNow();
                }
            }
            activeScene = index;
            Time.levelLoadTime = Time.timeD;
            int first = objects.Count;
            loading = true;
            try
            {
                scenes[index].fill();
            }
            finally
            {
                loading = false;
            }
            List<GameObject> made = objects.GetRange(first, objects.Count - first);
            foreach (GameObject go in made)
            {
                Transform p = go.transform.parentT;
                if ((p == null || !made.Contains(p.gameObject)) && go.activeInHierarchy)
                {
                    GameObject.Activate(go);
                }
            }
            // What woke and destroyed itself at once (a duplicate of a kept object) is gone before
            // it starts.
            DestroyDue();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner)
                {
                    c.done = true;
                    c.waitingOn = null;
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.endOfFrame != endOfFrame || c.readyFrame > Time.frameCount || (c.wait != null && c.wait()))
                {
                    continue;
                }
                c.wait = null;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Runs a coroutine to its next yield and sets what it then waits for.
        static void Step(Coroutine c)
        {
            while (true)
            {
                c.endOfFrame = false;
                c.readyFrame = Time.frameCount + 1;
                try
                {
                    if (c.done || !c.routine.MoveNext())
                    {
                        Finish(c);
                        return;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                object y = c.routine.Current;
                if (y is WaitForSeconds s)
                {
                    double until = Time.timeD + s.seconds;
                    c.wait = () => Time.timeD < until - 1e-6;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c.endOfFrame = true;
                    c.readyFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                }
                else if (y is CustomYieldInstruction ci)
                {
                    c.wait = () => ci.keepWaiting;
                }
                else if (y is Coroutine || y is IEnumerator)
                {
                    Coroutine inner = y as Coroutine ?? StartCoroutine(c.owner, (IEnumerator)y);
                    if (inner == null || inner.done)
                    {
                        continue;
                    }
                    c.waitingOn = inner;
                    c.wait = () => !inner.done;
                }
                return;
            }
        }

        // A coroutine waiting on one that ends goes on at once, as in Unity.
        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (Coroutine w in coroutines.ToArray())
            {
                if (w.waitingOn == c && !w.done)
                {
                    w.waitingOn = null;
                    w.wait = null;
                    Step(w);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine waitingOn;
        internal bool done, endOfFrame;
        internal int readyFrame;
        internal Func<bool> wait;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public static class Time
    {
        internal static double timeD, realD, levelLoadTime;
        static float scale = 1;

        public static float time => (float)timeD;
        public static float deltaTime { get; internal set; } = Runtime.FrameTime;
        public static float realtimeSinceStartup => (float)realD;
        public static float timeSinceLevelLoad => (float)(timeD - levelLoadTime);
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0, value); }
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        static string dataDir;

        // GAME_DATA_DIR if set, else ./data; created on first use.
        public static string persistentDataPath
        {
            get
            {
                if (dataDir == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataDir = Path.GetFullPath(string.IsNullOrEmpty(env) ? "data" : env);
                    Directory.CreateDirectory(dataDir);
                }
                return dataDir;
            }
        }

        // A folder inside the data folder, as a player's <game>_Data sits in its game folder: the
        // scripts keep files next to it, so they land in the data folder.
        public static string dataPath => Path.Combine(persistentDataPath, "Game_Data");
        /// <summary>
        /// The platform is always LinuxPlayer and the language always English, unlike Unity, which
        /// reports the running device's own.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        /// <summary>
        /// Only prints the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Quit");
            // The player does not stop: the flag only ends the loop in EngineHost.Run, and Frame
            // still runs if called, unlike Unity, where Quit ends the player.
            EngineHost.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 800 × 480, unlike Unity, which reports the current window or
        /// display.
        /// </summary>
        public static int width => 800;
        public static int height => 480;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Input
    {
        /// <summary>
        /// Settable here so the host can feed a tilt; in Unity it is read-only and comes from the
        /// device's sensor.
        /// </summary>
        public static Vector3 acceleration { get; set; }
    }

    public static class Resources
    {
        public static Object Load(string path) => Runtime.resources.TryGetValue(path, out Object o) ? o : null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogError(object message) => Console.WriteLine("error: " + message);

        public static void LogException(Exception e)
        {
            Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);
            // The first line outside the engine stand-in, where the script called it.
            string[] lines = (e.StackTrace ?? "").Split('\n');
            string line = Array.Find(lines, l => !l.Trim().StartsWith("at UnityEngine.")) ?? lines[0];
            line = line.Trim();
            if (line.Length > 0)
            {
                Console.WriteLine("  " + line);
            }
        }

        /// <summary>
        /// Draws nothing; in Unity it draws the ray as a line in the Editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene
        {
            name = Runtime.activeScene >= 0 ? Runtime.scenes[Runtime.activeScene].name : "",
            buildIndex = Runtime.activeScene
        };

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Runtime.pendingScene = sceneBuildIndex;

        public static void LoadScene(string sceneName)
        {
            int i = Runtime.scenes.FindIndex(s => s.name == sceneName);
            if (i < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Runtime.pendingScene = i;
        }
    }
}
