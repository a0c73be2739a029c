// Starts the app as the host example does (its scene and its commands), with the ad server
// stand-in served on 127.0.0.1.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using FairyGUI;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class AppRun
    {
        /// <summary>
        /// Static, so one server process serves every run in the test process; it is started only
        /// when nothing already answers on port 8765.
        /// </summary>
        static Process adServer;
        public readonly Driver driver;
        public readonly string data;

        /// <summary>
        /// Without a folder, each run gets a fresh temporary one; passing an earlier run's data
        /// reopens that same folder. The commands run through the driver at once, in order.
        /// </summary>
        public AppRun(string dataFolder = null, params string[] commands)
        {
            EnsureAdServer();
            // The "N" format gives 32 hex digits with no hyphens, so every run's folder name is
            // unique.
            data = dataFolder ?? Path.Combine(Path.GetTempPath(), "ar-test-" + Guid.NewGuid().ToString("N"));
            driver = new Driver(Scene.Load(data, "http://127.0.0.1:8765/"));
            Do(commands);
        }

        public Scene scene => driver.scene;

        public AppRun Do(params string[] commands)
        {
            foreach (var c in commands) driver.Execute(c);
            return this;
        }

        /// <summary>The topmost visible UI object of that name, or null.</summary>
        public static GObject Ui(string name) => Driver.Find(name);
        /// <summary>
        /// Walks GRoot's children in order and keeps the last on-stage one of type T, which is the
        /// most recently added; null when none matches.
        /// </summary>
        public static T Top<T>() where T : GObject => Enumerable.Range(0, GRoot.inst.numChildren).Select(GRoot.inst.GetChildAt).OfType<T>().LastOrDefault(o => o.onStage);

        static void EnsureAdServer()
        {
            // A server that is already listening, from an earlier run or started outside the
            // tests, is reused.
            if (Reachable()) return;
            // Walks up from the build output folder until a parent holds stubs/adserver; if none
            // does, GetDirectoryName reaches null and Path.Combine throws.
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "adserver"))) dir = Path.GetDirectoryName(dir);
            // Serves the files of stubs/adserver with python3, which must be on the PATH; its
            // output is redirected so it stays out of the test output.
            adServer = Process.Start(new ProcessStartInfo("python3", "-m http.server 8765 --bind 127.0.0.1")
            {
                WorkingDirectory = Path.Combine(dir, "stubs", "adserver"),
                RedirectStandardError = true, RedirectStandardOutput = true,
            });
            // Kill failures, such as a server that has already exited, are ignored.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { adServer.Kill(); } catch (Exception) { } };
            // Polls every 100 ms for about 10 seconds at most; if the server never answers, the
            // constructor carries on anyway.
            for (int i = 0; i < 100 && !Reachable(); i++) System.Threading.Thread.Sleep(100);
        }

        static bool Reachable()
        {
            // A successful TCP connect is the only readiness check; no HTTP request is sent.
            try { using (var c = new TcpClient()) { c.Connect("127.0.0.1", 8765); return true; } }
            catch (SocketException) { return false; }
        }
    }
}
