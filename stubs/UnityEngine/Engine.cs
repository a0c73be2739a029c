// Stand-in for Unity's player loop (UnityEngine): the frame loop with Start/Update/LateUpdate,
// coroutines and their yield instructions, Time, Screen, Application, Input, PlayerPrefs and Debug.
// The host example drives it, 60 frames a game second, as the Unity player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    /// <summary>The player loop. Each Frame runs Start, Update, coroutines, LateUpdate, then the end-of-frame coroutines.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        public const int FramesPerSecond = 60;

        /// <summary>Clears the scene, the clock and the loop, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToList()) root.DestroyNow();
            roots.Clear(); behaviours.Clear(); running.Clear();
            Time.frameCount = 0;
            Input.touches.Clear();
            Application.quit = false;
            Application.openedUrls.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            RenderTexture.active = null;
            PlayerPrefs.values = null;
            Resources.cache.Clear();
        }

        internal static void Register(MonoBehaviour mb) => behaviours.Add(mb);

        internal static void Start(Coroutine co)
        {
            Step(co);
            if (!co.done) running.Add(co);
        }

        public static void Frame()
        {
            Time.frameCount++;
            behaviours.RemoveAll(b => b.destroyed);
            var list = behaviours.ToList();
            foreach (var mb in list)
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; mb.Call("Start"); }
            foreach (var mb in list)
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) mb.Call("Update");
            foreach (var co in running.ToList())
                if (!co.done && !(co.wait is WaitForEndOfFrame) && Ready(co)) Step(co);
            foreach (var mb in list)
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) mb.Call("LateUpdate");
            foreach (var co in running.ToList())
                if (!co.done && co.wait is WaitForEndOfFrame) Step(co);
            running.RemoveAll(c => c.done);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * FramesPerSecond);
            for (int i = 0; i < frames && !Application.quit; i++) Frame();
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.exact >= co.until - 1e-9;
                case Coroutine inner: return inner.done;
                case CustomYieldInstruction c: return !c.keepWaiting;
                default: return true;
            }
        }

        /// <summary>Runs a coroutine to its next yield; an exception is logged and ends only this coroutine.</summary>
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner.destroyed || !co.owner.gameObject.live) { co.done = true; break; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.wait = current;
                if (current is WaitForSeconds w) co.until = Time.exact + w.seconds;
                return;
            }
            co.owner.coroutines.Remove(co);
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        internal static double exact => (double)frameCount / Engine.FramesPerSecond;
        public static float time => (float)exact;
        public static float deltaTime => 1f / Engine.FramesPerSecond;
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed default that the host may change; Unity reports the size of the actual
        /// display.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// The value is stored only: the loop here always runs Engine.FramesPerSecond frames per
        /// game second, whereas Unity's player aims for this rate.
        /// </summary>
        public static int targetFrameRate;
        /// <summary>The device's connection, which the host sets.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The app's data folder, which the host sets.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "ar-book-data");
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quit;

        /// <summary>
        /// The URL is recorded and printed here; Unity opens it in the device's browser or handler
        /// app.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }

        /// <summary>
        /// This only sets quit, which stops Engine.Run before its next frame; Unity's Quit ends the
        /// player.
        /// </summary>
        public static void Quit()
        {
            quit = true;
            Console.WriteLine("[Quit]");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogException(Exception e) => Console.WriteLine("[Exception] " + e);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The touches of this frame, which the host sets.</summary>
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>Kept in a file in the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File)
                        ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        /// <summary>
        /// Every SetInt writes the file at once in this stub; Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
