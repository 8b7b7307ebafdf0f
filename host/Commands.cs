// The command interpreter: turns typed commands into what a person would do with the keyboard,
// mouse and pointer, runs the frames, and prints the screen.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Each command sets the Input values or acts on scene objects, then runs frames so the result
    /// has taken effect before the next command. Show and Screen only read; they run no frame.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Invariant culture makes "0.5" parse and print with a dot whatever the machine's locale
        /// is.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Registers the scenes, loads the first one and runs one frame.</summary>
        public void Start(string scene)
        {
            Scenes.Register();
            Engine.LoadNow(scene);
            // One frame runs before any command, so the first Screen already shows the loaded
            // scene after an update.
            Engine.Frame();
        }

        /// <summary>
        /// Seconds become frames at 60 per second, rounded, with at least one frame. For example,
        /// 0.5 gives 30 frames, and both 0.001 and negative values give 1. The loop stops early
        /// once Engine.quit is set.
        /// </summary>
        public static void Frames(float seconds)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds * 60)); i < n && !Engine.quit; i++) Engine.Frame();
        }

        /// <summary>
        /// Picks among the objects with exactly this name, active ones first. OrderBy is stable, so
        /// among equals the first in SceneObjects order wins. Null when no object has the name.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.SceneObjects().Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();

        public string Run(string line)
        {
            // Empty entries are dropped, so repeated spaces don't shift the words. A blank line
            // returns "" without running a frame.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            try
            {
                // Each case needs an exact word count and values that parse. A guard that fails
                // falls out of the switch to "unknown command", and an exception becomes one
                // "error:" line. An empty result means success.
                switch (w[0])
                {
                    case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, Inv, out float s):
                        Frames(s); return "";
                    // Hold with 0 seconds still keeps the keys down for one frame and releases
                    // them in another.
                    case "press" when w.Length == 2 && Keys(w[1]) is KeyCode[] keys:
                        Hold(keys, 0); return "";
                    case "hold" when w.Length == 3 && Keys(w[1]) is KeyCode[] keys && float.TryParse(w[2], NumberStyles.Float, Inv, out float s):
                        Hold(keys, s); return "";
                    case "scroll" when w.Length == 2 && int.TryParse(w[1], out int n):
                        // One frame per notch at ±0.1. For example, "scroll -3" runs three frames
                        // of -0.1, and "scroll 0" runs none.
                        for (int i = 0; i < Math.Abs(n); i++) { Input.scroll = Math.Sign(n) * 0.1f; Engine.Frame(); }
                        return "";
                    case "mouse" when w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, Inv, out float dx) && float.TryParse(w[2], NumberStyles.Float, Inv, out float dy):
                        Input.mouseDelta = new Vector2(dx, dy); Engine.Frame(); return "";
                    case "goto" when w.Length == 2: return Goto(w[1]);
                    case "look" when w.Length == 2: return Look(w[1]);
                    // Every word after the method name is joined back with single spaces into one
                    // argument string.
                    case "click" when w.Length >= 3: return Click(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                    case "hover" when w.Length == 2: return Pointer(w[1], true);
                    case "leave" when w.Length == 2: return Pointer(w[1], false);
                    case "show" when w.Length == 2: return Show(w[1]);
                }
            }
            catch (Exception e) { return "error: " + e.GetType().Name + ": " + e.Message + "\n"; }
            return "unknown command: " + line.Trim() + "\n";
        }

        /// <summary>One key, or keys held together as Q+B; null when a name is no key.</summary>
        static KeyCode[] Keys(string names)
        {
            // "Q+B" gives [Q, B]. An unknown name or an empty part, as in "Q+", gives null, and
            // then the press or hold guard fails.
            var keys = names.Split('+').Select(x => Enum.TryParse(x, out KeyCode k) ? k : (KeyCode?)null).ToArray();
            return keys.All(k => k != null) ? keys.Select(k => k.Value).ToArray() : null;
        }

        /// <summary>Holds the keys down for S seconds (at least a frame), then lets them go.</summary>
        static void Hold(KeyCode[] keys, float seconds)
        {
            foreach (var k in keys) Input.SetKey(k, true);
            Frames(seconds);
            foreach (var k in keys) Input.SetKey(k, false);
            // The extra frame lets the release be seen. In total that is max(1, round(s×60)) + 1
            // frames.
            Engine.Frame();
        }

        static string NoSuch(string name) => "no object named " + name + "\n";

        string Goto(string name)
        {
            // Puts the player 1.5 units from the target, on the side it already stands on
            // horizontally, keeping its height. For example, target (0,0,0) and player (3,1,4)
            // give away (0.6,0,0.8), so the new position is (0.9,1,1.2), facing the target.
            GameObject target = Find(name), player = GameObject.FindGameObjectWithTag("Player");
            if (target == null) return NoSuch(name);
            if (player == null) return "no player in this scene\n";
            Vector3 t = target.transform.position, away = player.transform.position - t;
            away.y = 0;
            // When the player stands right above the target, the code falls back to the -z side,
            // facing +z.
            if (away.magnitude < 1e-3f) away = -Vector3.forward;
            player.transform.position = new Vector3(t.x, player.transform.position.y, t.z) + away.normalized * 1.5f;
            player.transform.rotation = Quaternion.LookRotation(-away);
            Engine.Frame();
            return "";
        }

        /// <summary>
        /// Turns by feeding a mouse delta for one frame rather than setting the camera. The target
        /// is null-checked before the player, so a missing name reports NoSuch even in a scene with
        /// no player.
        /// </summary>
        string Look(string name)
        {
            GameObject target = Find(name), cam = GameObject.FindGameObjectWithTag("MainCamera"), player = GameObject.FindGameObjectWithTag("Player");
            var controller = player == null ? null : player.GetComponent<StarterAssets.FirstPersonController>();
            if (target == null) return NoSuch(name);
            if (controller == null || cam == null) return "no player in this scene\n";
            var col = target.GetComponent<Collider>();
            // The aim point is a BoxCollider's world centre, another collider's transform origin,
            // or else the object's position.
            Vector3 aim = col != null ? col.transform.TransformPoint(col is BoxCollider b ? b.center : Vector3.zero) : target.transform.position;
            Vector3 d = (aim - cam.transform.position).normalized;
            float factor = controller.RotationSpeed / 15f;
            float yaw = MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg - player.transform.eulerAngles.y;
            // Wraps the yaw into -180..180, because C# % keeps the sign. For example, 350 gives
            // (350+540)%360−180 = −10, and −370 gives −10 as well.
            yaw = (yaw % 360 + 540) % 360 - 180;
            // Aiming upward gives a negative pitch, matching the camera's x angle, where negative
            // looks up.
            float pitch = -MathF.Asin(d.y) * Mathf.Rad2Deg;
            float current = cam.transform.localEulerAngles.x;
            // The local x angle is in 0..360; 350 becomes −10 so that it compares with the pitch.
            if (current > 180) current -= 360;
            // Both angles are divided by RotationSpeed/15. For example, with RotationSpeed 15 the
            // factor is 1, so a target 10° to the right gives x = 10.
            Input.mouseDelta = new Vector2(yaw / factor, (current - pitch) / factor);
            Engine.Frame();
            return "";
        }

        /// <summary>
        /// Calls the method on every Behaviour of the object that has a matching public method, or
        /// a property setter set_&lt;method&gt;. A matching method takes no parameter without an
        /// argument and one with an argument. Only the first match on each Behaviour is used.
        /// </summary>
        string Click(string name, string method, string arg)
        {
            GameObject g = Find(name);
            if (g == null) return NoSuch(name);
            var targets = g.GetComponents<Behaviour>()
                .Select(b => (b, m: b.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => (m.Name == method || m.Name == "set_" + method) && m.GetParameters().Length == (arg == null ? 0 : 1))))
                .Where(x => x.m != null).ToList();
            if (targets.Count == 0) return name + " has no method " + method + "\n";
            foreach (var (b, m) in targets)
            {
                object[] args = null;
                if (arg != null)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    // A GameObject parameter is looked up by name. If that lookup fails,
                    // behaviours earlier in the loop have already been invoked and no frame runs.
                    if (p == typeof(GameObject)) { var o = Find(arg); if (o == null) return NoSuch(arg); args = new object[] { o }; }
                    else args = new[] { Convert.ChangeType(arg, p, Inv) };
                }
                Engine.Invoke(b, m, args);
            }
            Engine.Frame();
            return "";
        }

        string Pointer(string name, bool enter)
        {
            GameObject g = Find(name);
            if (g == null) return NoSuch(name);
            // Both loops run over the handlers, but enter sends only OnPointerEnter and leave
            // sends only OnPointerExit.
            foreach (var h in g.GetComponents<IPointerEnterHandler>()) if (enter) h.OnPointerEnter(new PointerEventData());
            foreach (var h in g.GetComponents<IPointerExitHandler>()) if (!enter) h.OnPointerExit(new PointerEventData());
            Engine.Frame();
            return "";
        }

        /// <summary>
        /// The string case must come before IEnumerable, or a string would print as a list of
        /// characters. Lists are formatted by recursion. A Unity object whose truth test fails
        /// prints as null.
        /// </summary>
        static string Value(object v) => v switch
        {
            null => "null",
            UnityEngine.Object o => o ? o.name : "null",
            string s => "\"" + s.Replace("\n", "\\n") + "\"",
            IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Value)) + "]",
            IFormattable f => f.ToString(null, Inv),
            _ => v.ToString()
        };

        string Show(string name)
        {
            GameObject g = Find(name);
            // When no scene object has the name, falls back to the public static fields of a type
            // with that name.
            if (g == null) return Statics(name) ?? NoSuch(name);
            var sb = new StringBuilder();
            sb.AppendLine($"{g.name}: position {g.transform.position}, rotation {g.transform.eulerAngles}, active {g.activeInHierarchy}, tag {g.tag}");
            // Skip(1) leaves out the first component, the Transform in Unity, which the header
            // line already covers.
            foreach (var c in g.GetComponents<Component>().Skip(1))
            {
                sb.Append("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : "") + ":");
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    sb.Append(" " + f.Name + "=" + Value(f.GetValue(c)));
                // Properties are limited to those declared on the component's own class that can
                // be both read and written. Fields include inherited ones.
                foreach (var p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.CanRead && p.CanWrite))
                    sb.Append(" " + p.Name + "=" + Value(p.GetValue(c)));
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>The public static fields of the engine's or the scripts' class of that name, on one line; null when there is none.</summary>
        static string Statics(string name)
        {
            // Enums are excluded because their members are public static fields. The first type
            // with this simple name that has any such fields wins, searching Input's assembly
            // before Global's.
            var fields = new[] { typeof(Input).Assembly, typeof(Global).Assembly }.SelectMany(a => a.GetTypes())
                .Where(t => t.Name == name && !t.IsEnum).Select(t => t.GetFields(BindingFlags.Public | BindingFlags.Static)).FirstOrDefault(f => f.Length > 0);
            return fields == null ? null : name + ":" + string.Concat(fields.Select(f => " " + f.Name + "=" + Value(f.GetValue(null)))) + "\n";
        }

        /// <summary>The screen: scene, time, cursor, player, the active UI and the sounds since the last screen.</summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"[{Application.loadedLevelName}] time scale {Time.timeScale.ToString(Inv)}, cursor {Cursor.lockState}{(Cursor.visible ? " visible" : " hidden")}");
            var player = GameObject.FindGameObjectWithTag("Player");
            if (player != null) sb.AppendLine("  player at " + player.transform.position);
            foreach (var g in Engine.SceneObjects().Where(g => g.activeInHierarchy))
            {
                foreach (var t in g.GetComponents<TMP_Text>()) sb.AppendLine($"  text {g.name}: {Value(t.text)}");
                foreach (var t in g.GetComponents<Text>()) sb.AppendLine($"  text {g.name}: {Value(t.text)}");
                foreach (var i in g.GetComponents<Image>()) sb.AppendLine($"  image {g.name}: {Value(i.sprite)} fill {i.fillAmount.ToString(Inv)}");
                foreach (var s in g.GetComponents<Slider>()) sb.AppendLine($"  slider {g.name}: {s.value.ToString(Inv)}");
            }
            // Sounds and log lines are cleared once printed, so each appears in only one Screen. A
            // second Screen call with no frame in between shows none.
            foreach (var s in Engine.sounds) sb.AppendLine("  sound " + s);
            foreach (var l in Engine.log) sb.AppendLine("  log " + l);
            Engine.sounds.Clear();
            Engine.log.Clear();
            return sb.ToString();
        }
    }
}
