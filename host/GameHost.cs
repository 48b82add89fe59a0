// Does Unity's part for this game: builds the scenes (Scenes.cs), runs the frames, and takes a
// player's input as typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public class GameHost
    {
        /// <summary>
        /// Program sets this from --server before Start. Scene 0 reads it only when it is built.
        /// </summary>
        public string server = "127.0.0.1:5055";
        public string data = "data";
        public string version = "1.0";
        readonly TextWriter output;

        public GameHost(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Loads scene 0, as the player starts the game.</summary>
        public void Start()
        {
            Engine.Reset();
            Engine.output = output.WriteLine;
            // The data directory is created before persistentDataPath points at it, so the path
            // exists when scene 0 loads.
            Directory.CreateDirectory(data);
            Application.persistentDataPath = System.IO.Path.GetFullPath(data);
            Application.version = version;
            Scenes.Register(this);
            // Scene 0 is loaded last, once every scene is registered and the version and data path
            // are set.
            Engine.Load(0);
        }

        public void Run(TextReader input)
        {
            string line;
            // Stops at end of input or as soon as Execute returns false.
            while ((line = input.ReadLine()) != null && Execute(line)) { }
        }

        /// <summary>Carries out one command; false once the game has ended.</summary>
        public bool Execute(string line)
        {
            // At most three words: the command, an object name and the untouched rest, so typed
            // text keeps its spaces. For example, "type Username al ice" gives rest "al ice".
            string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            GameObject target = w.Length > 1 ? Engine.FindAny(w[1]) : null;
            // wait takes a number and key takes a key name, not an object, so only these two pass
            // on to the switch without a found object.
            if (w.Length > 1 && target == null && w[0] != "wait" && w[0] != "key")
            {
                output.WriteLine("no object " + w[1]);
                return true;
            }
            string rest = w.Length > 2 ? w[2] : "";
            switch (w[0])
            {
                case "wait":
                    // Seconds become a frame count: with deltaTime 0.02, "wait 1" runs 50 frames.
                    // The loop stops early once Engine.quit is set.
                    for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Time.deltaTime); i > 0 && !Engine.quit; i--)
                        Engine.Frame();
                    break;
                case "click":
                    // A target without a Button is left alone.
                    target.GetComponent<Button>()?.Click();
                    break;
                case "send":
                    string[] a = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    // Calls the named method with what Arguments parses. For example, "send Player
                    // Move 1 0" passes Vector2(1, 0).
                    target.SendMessage(a[0], Arguments(a.Length > 1 ? a[1] : null));
                    break;
                case "type":
                    target.GetComponent<InputField>().text = rest;
                    break;
                case "toggle":
                    // Any word other than on turns it off, as for active below.
                    target.GetComponent<Toggle>().isOn = rest == "on";
                    break;
                case "active":
                    target.SetActive(rest == "on");
                    break;
                case "key":
                    // Enum.Parse is case-sensitive here and throws on an unknown key name.
                    Input.Press(Enum.Parse<KeyCode>(w[1]));
                    break;
                case "touch":
                case "hit":
                    GameObject other = Engine.FindAny(rest);
                    if (other == null) output.WriteLine("no object " + rest);
                    else Engine.Contact(target, other, w[0] == "touch");
                    break;
                case "show":
                    Show(target);
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("unknown command " + w[0]);
                    break;
            }
            // Runs after each command that reaches the switch, except quit. The no-object return
            // above skips it too.
            Engine.Settle();
            // False once Engine.quit is set, which ends Run's loop.
            return !Engine.quit;
        }

        /// <summary>No argument, one int, two numbers as a Vector2, or else one string.</summary>
        static object[] Arguments(string text)
        {
            if (text == null) return new object[0];
            string[] parts = text.Split(' ');
            var inv = CultureInfo.InvariantCulture;
            // A lone integer is passed as an int: "3" gives int 3, while "3.5" fails here and ends
            // as a string.
            if (parts.Length == 1 && int.TryParse(text, NumberStyles.Integer, inv, out int n)) return new object[] { n };
            // Two numbers such as "1 -0.5" give Vector2(1, -0.5). "1 x" stays one string.
            if (parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, inv, out float x) && float.TryParse(parts[1], NumberStyles.Float, inv, out float y))
                return new object[] { new Vector2(x, y) };
            return new object[] { text };
        }

        /// <summary>Prints the active objects at and under the root (or all), with what each shows and where those outside the UI stand.</summary>
        void Show(GameObject root)
        {
            // The trailing slash keeps "Canvas/Home" from matching a sibling such as
            // "Canvas/HomeX". With no root the prefix is empty and every object matches.
            string under = root == null ? "" : Path(root) + "/";
            foreach (var go in Engine.SceneObjects().Where(o => o.activeInHierarchy))
            {
                string line = Path(go);
                if (!(line + "/").StartsWith(under)) continue;
                // Paths under Canvas are UI, so only objects outside it get their position
                // printed.
                if (!(line + "/").StartsWith("Canvas/")) line += " at " + go.transform.position;
                foreach (var c in go.GetComponents<Component>())
                {
                    // Each known component adds its own part in component order, so one object can
                    // show, say, both sprite= and button.
                    switch (c)
                    {
                        case Text t: line += " text=\"" + t.text + "\""; break;
                        case InputField f: line += " input=\"" + f.text + "\""; break;
                        case Image i: line += " sprite=" + (i.sprite == null ? "none" : i.sprite.name); break;
                        case Toggle g: line += " toggle=" + (g.isOn ? "on" : "off"); break;
                        case Button b: line += b.interactable ? " button" : " button(disabled)"; break;
                        case Animator a: line += " anim=" + a.current; break;
                    }
                }
                output.WriteLine(line);
            }
        }

        /// <summary>
        /// Builds the path from the scene root down, for example Canvas/Home/BtnLogin, which Show
        /// prints and matches against.
        /// </summary>
        static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }
}
