/*
 * Parses text commands, one per line, and plays them into the running game: scene loads, waits,
 * keyboard and gamepad presses, handler calls, field and slider edits, and a text dump of the
 * screen. Run splits a line on spaces and picks the action from its first word. Every action goes
 * through Host, which advances game time, so commands take effect in the order they are read.
 * Press and Pad follow one pattern: set the input, run for the given seconds, clear it, then run
 * one more frame. Call and Set find their targets among active scene objects by type or name, and
 * convert text arguments with the invariant culture.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>The example's commands, one a line: what a player does through the engine.</summary>
    public class Commands
    {
        /// <summary>
        /// Invariant culture makes decimal points parse the same whatever the machine's locale.
        /// </summary>
        static readonly CultureInfo Plain = CultureInfo.InvariantCulture;

        /// <summary>Runs one command; false after quit.</summary>
        public bool Run(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped, and the input loop keeps going.
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            switch (w[0])
            {
                case "load": Host.LoadScene(string.Join(" ", w.Skip(1))); break;
                case "wait": Host.Run(Number(w[1])); break;
                case "key": Press(Key(w[1]), Host.frameTime); break;
                case "hold": Press(Key(w[1]), Number(w[2])); break;
                case "tap":
                    int times = int.Parse(w[2]);
                    for (int i = 0; i < times; i++)
                    {
                        Press(Key(w[1]), Host.frameTime);
                        // Spreads the presses over the total time w[3]. With "tap Space 4 2", each
                        // of the 4 presses is followed by a wait of 0.5 s less two frame times:
                        // the press's hold and the frame after release.
                        Host.Run(Number(w[3]) / times - 2 * Host.frameTime);
                    }
                    break;
                case "pad": Pad(int.Parse(w[1]), w[2], Host.frameTime); break;
                case "padhold": Pad(int.Parse(w[1]), w[2], Number(w[3])); break;
                case "call": Call(w[1], w.Skip(2).ToArray()); break;
                case "set":
                    // A name may hold spaces ("music slider"): the fewest leading words that name an active object.
                    int named = 2;
                    while (named < w.Length - 1 && GameObject.Find(string.Join(" ", w.Skip(1).Take(named - 1))) == null) named++;
                    // For "set music slider 0.5", "music" finds nothing, and the loop stops before
                    // the last word, so the name is "music slider" and the value is "0.5".
                    Set(string.Join(" ", w.Skip(1).Take(named - 1)), string.Join(" ", w.Skip(named)));
                    break;
                case "show": Console.Write(Show()); break;
                case "quit": Host.Quit(); return false;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
            // A command can make the game request quitting; the host is then shut down, and false
            // ends the caller's input loop.
            if (!Application.quitRequested) return true;
            Host.Quit();
            return false;
        }

        static float Number(string s) { return float.Parse(s, Plain); }
        /// <summary>
        /// Key names match case-insensitively, so "space" and "Space" give the same KeyCode.
        /// </summary>
        static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

        static void Press(KeyCode key, float seconds)
        {
            Input.SetKey(key, true);
            Host.Run(seconds);
            Input.SetKey(key, false);
            // The extra frame lets the game see the release before the next command.
            Host.Frame();
        }

        static void Pad(int device, string control, float seconds)
        {
            InControl.InputDevice pad = InControl.InputManager.Devices[device - 1];
            // The control is the device's public field with the given name, read by reflection.
            InControl.InputControl c = (InControl.InputControl)pad.GetType().GetField(control).GetValue(pad);
            c.SetPressed(true);
            Host.Run(seconds);
            c.SetPressed(false);
            Host.Frame();
        }

        /// <summary>What a button's inspector wiring does: calls a handler of the scene's component of that type.</summary>
        static void Call(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            // The split is at the last dot, so "A.B.Run" gives type "A.B" and method "Run".
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            // Only types in the assembly holding MenuControl are found, looked up by full name.
            Type type = typeof(MenuControl).Assembly.GetType(typeName);
            UnityEngine.Object found = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
            if (found == null) { Console.WriteLine("no active " + typeName + " in the scene"); return; }
            // Overloads are told apart only by argument count; the first one with a matching count
            // is taken.
            MethodInfo m = type.GetMethods().FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) { Console.WriteLine("no " + target + " taking " + args.Length + " arguments"); return; }
            object[] values = m.GetParameters().Select((p, i) => Argument(p.ParameterType, args[i])).ToArray();
            m.Invoke(found, values);
        }

        static object Argument(Type type, string text)
        {
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                GameObject go = GameObject.Find(text);
                // A Unity object parameter is named by an active GameObject and gets that object,
                // or its component of the parameter type, or null when either is missing.
                return type == typeof(GameObject) ? go : go == null ? null : go.GetComponent(type);
            }
            return Convert.ChangeType(text, type, Plain);
        }

        static void Set(string name, string value)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) { Console.WriteLine("no active object " + name); return; }
            InputField field = go.GetComponent<InputField>();
            Slider slider = go.GetComponent<Slider>();
            // Firing onEndEdit runs the handlers wired to finishing an edit, as typing would.
            if (field != null) { field.text = value; field.onEndEdit.Invoke(value); }
            else if (slider != null) slider.value = Number(value);
            else Console.WriteLine(name + " is no InputField or Slider");
        }

        /// <summary>The active scene, the selected object and every active text with its object's name.</summary>
        public static string Show()
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            s.AppendLine("scene: " + SceneManagerName());
            GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
            s.AppendLine("selected: " + (selected == null ? "-" : selected.name));
            foreach (Text t in Scenes.All<Text>()) s.AppendLine("  " + t.name + ": " + t.text);
            foreach (TextMesh t in Scenes.All<TextMesh>()) s.AppendLine("  " + t.name + ": " + t.text);
            return s.ToString();
        }

        static string SceneManagerName() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }
}
