// The example's commands: each line of standard input acts on the scene or runs frames.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using FairyGUI;
using HedgehogTeam.EasyTouch;
using IxsaLin;
using UnityEngine;
using Vuforia;

namespace Host
{
    /// <summary>
    /// Reads one text command at a time and acts on the scene built by Scene.Load. Execute splits
    /// the line on spaces and dispatches on the first word: it sets network reachability, advances
    /// time, clicks a UI object found by Find, reports a tracking status on a page, injects touch
    /// frames through Touches, sets a joystick axis, or prints the state built by Show. Touches
    /// runs one Engine.Frame for each set of touches it is given, so a gesture is spread over
    /// several frames. Execute's result is the negation of Application.quit, so a caller can keep
    /// feeding lines until it turns false.
    /// </summary>
    public class Driver
    {
        public readonly Scene scene;
        public Driver(Scene scene) { this.scene = scene; }

        /// <summary>
        /// Parsing with the invariant culture makes "1.5" read the same under any locale; a
        /// malformed number throws FormatException, which Execute does not catch.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>Runs one command; false once the app has quit.</summary>
        public bool Execute(string line)
        {
            // RemoveEmptyEntries lets several spaces separate arguments. A command that is missing
            // an argument throws IndexOutOfRangeException when it reads a[1] and the following
            // entries.
            var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with '#' change nothing, but they still report
            // whether the app has quit.
            if (a.Length == 0 || a[0].StartsWith("#")) return !Application.quit;
            switch (a[0])
            {
                case "network":
                    // "none" and "mobile" are recognised, and any other word means a local
                    // network; CacheManager.IntNetworkReachable turns these into 0, 2 and 1.
                    Application.internetReachability = a[1] == "none" ? NetworkReachability.NotReachable
                        : a[1] == "mobile" ? NetworkReachability.ReachableViaCarrierDataNetwork
                        : NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "wait": Engine.Run(F(a[1])); break;
                case "click":
                    // Find skips hidden and disposed objects, so clicking a button that is hidden
                    // only prints the message.
                    var target = Find(a[1]);
                    if (target == null) Console.WriteLine("[host] nothing visible named " + a[1]);
                    else target.onClick.Call();
                    break;
                case "found":
                case "lost":
                    // Scene.Page also finds inactive trackables. Three optional numbers after the
                    // name move the page before its status is reported, e.g. "found P 0 0 10".
                    var page = Scene.Page(a[1]);
                    if (page != null && a.Length >= 5) page.transform.position = new Vector3(F(a[2]), F(a[3]), F(a[4]));
                    // The message is printed when the page is missing or when ReportStatus returns
                    // false.
                    bool seen = page != null && page.ReportStatus(a[0] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                    if (!seen) Console.WriteLine("[host] page " + a[1] + " is not tracked");
                    break;
                case "drag":
                    // One finger goes down at (540, 960), then moves by the two offsets in the
                    // next frame; "drag 100 -50" gives Began at (540, 960), then Moved at (640,
                    // 910) with delta (100, -50).
                    Touches(new[] { T(0, 540, 960, 0, 0, TouchPhase.Began) },
                            new[] { T(0, 540 + F(a[1]), 960 + F(a[2]), F(a[1]), F(a[2]), TouchPhase.Moved) });
                    break;
                case "pinch":
                    // Three frames: finger 0 goes down; finger 1 goes down 200 pixels to its right
                    // while finger 0 holds; then finger 1 moves sideways by the argument, so a
                    // positive value widens the gap and a negative value narrows it.
                    Touches(new[] { T(0, 440, 960, 0, 0, TouchPhase.Began) },
                            new[] { T(0, 440, 960, 0, 0, TouchPhase.Stationary), T(1, 640, 960, 0, 0, TouchPhase.Began) },
                            new[] { T(0, 440, 960, 0, 0, TouchPhase.Stationary), T(1, 640 + F(a[1]), 960, F(a[1]), 0, TouchPhase.Moved) });
                    break;
                case "twist":
                    // The angle is negated and converted to radians. Both fingers start 200 apart
                    // and end 100 from the centre (540, 960) on opposite sides. For "twist 90", dx
                    // is 0 and dy is -100, so finger 0 goes from (440, 960) to (540, 1060) with
                    // delta (100, 100).
                    double r = -F(a[1]) * Math.PI / 180;
                    float dx = (float)(100 * Math.Cos(r)), dy = (float)(100 * Math.Sin(r));
                    Touches(new[] { T(0, 440, 960, 0, 0, TouchPhase.Began), T(1, 640, 960, 0, 0, TouchPhase.Began) },
                            new[] { T(0, 540 - dx, 960 - dy, 100 - dx, -dy, TouchPhase.Moved), T(1, 540 + dx, 960 + dy, dx - 100, dy, TouchPhase.Moved) });
                    break;
                case "tap":
                    var picked = GameObject.Find(a[1]);
                    if (picked == null) Console.WriteLine("[host] nothing active named " + a[1]);
                    // The pick hook returns the named object, or null when it was not found, for
                    // both frames of the tap, and is reset afterwards so later touches pick
                    // nothing.
                    EasyTouch.pick = p => picked;
                    Touches(new[] { T(0, 540, 960, 0, 0, TouchPhase.Began) }, new[] { T(0, 540, 960, 0, 0, TouchPhase.Ended) });
                    EasyTouch.pick = p => null;
                    break;
                case "axis":
                    // This checks activeInHierarchy, while Show prints activeSelf, so a joystick
                    // under an inactive parent is listed as shown but refuses axis input.
                    if (!scene.joystick.activeInHierarchy) Console.WriteLine("[host] the joystick is hidden");
                    else ETCInput.SetAxis(a[1], F(a[2]));
                    break;
                case "show": Console.Write(Show()); break;
                default: Console.WriteLine("[host] unknown command: " + line); break;
            }
            return !Application.quit;
        }

        static Touch T(int id, float x, float y, float dx, float dy, TouchPhase phase) =>
            new Touch { fingerId = id, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = phase };

        /// <summary>One frame for each set of touches, then the fingers are gone.</summary>
        static void Touches(params Touch[][] frames)
        {
            foreach (var f in frames)
            {
                // The previous frame's touches are cleared first so they don't linger. The final
                // clear lifts every finger, even one whose last phase was not Ended.
                Input.touches.Clear();
                Input.touches.AddRange(f);
                Engine.Frame();
            }
            Input.touches.Clear();
        }

        /// <summary>The topmost visible live UI object of that name; "LIST[i]" is item i of that list.</summary>
        public static GObject Find(string name)
        {
            // The greedy group takes everything before the last bracket, so "A[1][2]" finds item 1
            // of A and then item 2 of that. A name that is not a list, or an index at or above
            // numChildren, gives null, and a huge index overflows int.Parse.
            var m = System.Text.RegularExpressions.Regex.Match(name, @"^(.+)\[(\d+)\]$");
            if (m.Success)
                return Find(m.Groups[1].Value) is GList list && int.Parse(m.Groups[2].Value) < list.numChildren ? list.GetChildAt(int.Parse(m.Groups[2].Value)) : null;
            GObject found = null;
            // The walk is depth-first with the parent before its children, so the last match wins.
            // A hidden or disposed object hides its whole subtree.
            void Walk(GObject o)
            {
                if (o.isDisposed || !o.visible) return;
                if (o.name == name) found = o;
                // The children are copied before recursion, so the walk does not read the live
                // child list while it runs.
                if (o is GComponent c) foreach (var child in Enumerable.Range(0, c.numChildren).Select(c.GetChildAt).ToList()) Walk(child);
            }
            Walk(GRoot.inst);
            return found;
        }

        public string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"-- frame {Time.frameCount}, {Time.time:F2} s");
            void Ui(GObject o, int depth)
            {
                if (o.isDisposed || !o.visible) return;
                // Each level indents two more spaces, starting at two; an object with an empty
                // name shows its type name in that place.
                sb.Append(new string(' ', 2 * depth + 2)).Append(o.name == "" ? o.GetType().Name : o.name).Append(" (").Append(o.GetType().Name).Append(')');
                if (o is GTextField t) sb.Append(" \"").Append(t.text).Append('"');
                if (o is GProgressBar p) sb.Append(" value ").Append(p.value.ToString("F2", CultureInfo.InvariantCulture));
                if (o is GList l) sb.Append(" page ").Append(l.scrollIndex);
                if (o is GGraph g && g.nativeObject is FairyGUI.Image img) sb.Append(" image ").Append(img.texture?.nativeTexture?.name ?? "(none)").Append($" {img.width}x{img.height}");
                sb.AppendLine();
                if (o is GComponent c) foreach (var child in Enumerable.Range(0, c.numChildren).Select(c.GetChildAt)) Ui(child, depth + 1);
            }
            sb.AppendLine("UI:");
            Ui(GRoot.inst, 0);
            sb.AppendLine("Models:");
            // Filtering on k uses Unity's bool conversion, which drops models that were destroyed
            // but are still keys in the dictionary.
            foreach (var m in ModelManager.instance._AllLoadedModel.Keys.Where(k => k))
            {
                var t = m.transform;
                sb.Append($"  {m.name} pos {t.position} rot {t.eulerAngles} scale {t.localScale}");
                var ps = m.GetComponentInChildren<ParticleScaler>(true);
                if (ps != null) sb.Append($" particleScale {ps.particleScale}");
                var tm = m.GetComponent<TargetModel>();
                if (tm != null) sb.Append(" texture ").Append(tm.m_Model.mainTexture?.name ?? "(none)");
                var anim = m.GetComponentInChildren<Animator>(true);
                if (anim != null) sb.Append(" zou ").Append(anim.GetInteger("zou"));
                sb.AppendLine();
            }
            // Only AudioSources under the AudioManager are listed, and inactive children are
            // skipped.
            var playing = AudioManager.Instance.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).Select(s => $"{s.name}{(s.loop ? " (loop)" : "")} {s.volume}");
            sb.AppendLine("Audio playing: " + string.Join(", ", playing));
            sb.AppendLine($"AR camera: pos {scene.arCam.position} rot {scene.arCam.eulerAngles}; device {CameraDevice.Instance.Direction}{(CameraDevice.Instance.IsStarted ? "" : " stopped")}");
            var frame = scene.getTexture._targetObj;
            // A shown frame prints its material's name, or "shown" when it has no material.
            sb.AppendLine($"Graffiti frame: {(frame.activeInHierarchy ? frame.GetComponent<Renderer>().material?.name ?? "shown" : "hidden")}");
            sb.AppendLine("Joystick: " + (scene.joystick.activeSelf ? "shown" : "hidden"));
            sb.AppendLine("Pages:");
            // Every page is listed, inactive ones included; the class is 0 for names that are not
            // in ScanConnection's page list.
            foreach (var tb in Resources.FindObjectsOfTypeAll<TrackableBehaviour>())
                sb.AppendLine($"  {tb.TrackableName} active {tb.gameObject.activeSelf} enabled {tb.enabled} {tb.CurrentStatus} class {ScanConnection.instance.GetClassifValue(tb.TrackableName)}");
            return sb.ToString();
        }
    }
}
