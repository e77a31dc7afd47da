// The player's side of the start: typed commands become pointer, key and frame steps through the
// stand-in's host handle, and `show` prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using TMPro;
using UnityEngine;

namespace Mate3.Example
{
    /// <summary>
    /// Each new session resets the engine host, takes over the static log and scene hooks, and
    /// turns each text command into input changes and whole frames.
    /// </summary>
    public sealed class Session
    {
        public const string Help = @"Commands, one a line:
  click NAME         press and release the pointer on NAME (a parent/child path where a name repeats)
  dclick NAME        two clicks on NAME, a double click
  hover NAME         move the pointer over NAME without pressing
  press [NAME|X Y]   hold the pointer button, over NAME or the world point X Y if given
  move NAME|X Y      move the pointer, held or not
  release            let go of the pointer button
  key KEY            press and release a key (Space, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D)
  keydown KEY        hold a key down
  keyup KEY          let go of a key
  wait SECONDS       let the game run for that long
  show               print the active objects, the shown child of each sequence, numbers and lives
  quit               end";

        /// <summary>
        /// The most recent session; the static hooks print only to it, so an older session goes
        /// silent once a new one is made.
        /// </summary>
        private static Session current;
        private readonly TextWriter output;
        // The real time of the latest scene load; the stand-in moves real time only with frames.
        private float loadedAt = -1;

        /// <summary>
        /// Runs once per process, so the two handlers are added one time however many sessions are
        /// made. Plain log messages print bare, while any other type gets a prefix, so a warning
        /// prints as [Warning] text.
        /// </summary>
        static Session()
        {
            EngineHost.Logged += (type, message) => current?.Print(type == LogType.Log ? message : $"[{type}] {message}");
            EngineHost.SceneLoaded += name =>
            {
                if (current == null) return;
                current.loadedAt = Time.realtimeSinceStartup;
                current.Print($"== scene {name} ==");
            };
        }

        /// <summary>Starts afresh: the engine, the stored keys and the scene builders.</summary>
        public Session(TextWriter output)
        {
            this.output = output;
            current = this;
            EngineHost.Reset();
            // Clearing the stored keys means a new session does not start from the earlier one's
            // saved values.
            PlayerPrefs.DeleteAll();
            Scenes.RegisterAll();
        }

        private void Print(string line) => output.WriteLine(line);

        public void Load(string scene) => EngineHost.LoadScene(scene);

        /// <summary>Runs one command; false once the player quits.</summary>
        public bool Do(string line)
        {
            // A null separator splits on any whitespace, and empty entries are dropped, so a run
            // of spaces or tabs counts as one break.
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            // The arguments are rejoined with single spaces, so press  1   2 passes 1 2 to
            // PointAt.
            string rest = string.Join(" ", words.Skip(1));
            try
            {
                switch (words[0])
                {
                    case "click":
                        Click(rest);
                        break;
                    case "dclick":
                        // Two full clicks take four frames, with the pointer set on the target
                        // before each.
                        Click(rest);
                        Click(rest);
                        break;
                    case "hover":
                    case "move":
                        PointAt(rest);
                        EngineHost.RunFrame();
                        break;
                    case "press":
                        // With no argument, the pointer stays where the last command left it.
                        if (rest.Length > 0) PointAt(rest);
                        EngineHost.SetMouseButton(0, true);
                        EngineHost.RunFrame();
                        break;
                    case "release":
                        EngineHost.SetMouseButton(0, false);
                        EngineHost.RunFrame();
                        break;
                    case "key":
                        // The key is down for exactly one frame and up on the next, so a game sees
                        // both its press and its release.
                        EngineHost.SetKey(Key(rest), true);
                        EngineHost.RunFrame();
                        EngineHost.SetKey(Key(rest), false);
                        EngineHost.RunFrame();
                        break;
                    case "keydown":
                    case "keyup":
                        // Only keydown holds the key; keyup sets it false.
                        EngineHost.SetKey(Key(rest), words[0] == "keydown");
                        EngineHost.RunFrame();
                        break;
                    case "wait":
                        // Invariant culture, so the time is written as 1.5 on any machine.
                        EngineHost.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "show":
                        Show();
                        break;
                    case "help":
                        Print(Help);
                        break;
                    case "quit":
                    case "exit":
                        return false;
                    default:
                        Print($"unknown command '{words[0]}' (help lists them)");
                        break;
                }
            }
            catch (ArgumentException e)
            {
                Print(e.Message);
            }
            // A scene that the command's last frame loaded runs its Start before the next command.
            if (loadedAt == Time.realtimeSinceStartup) EngineHost.RunFrame();
            return true;
        }

        /// <summary>
        /// Matches any KeyCode name case-insensitively, so space works; Enum.TryParse also takes a
        /// number, so 32 gives the KeyCode of value 32.
        /// </summary>
        private static KeyCode Key(string name) =>
            Enum.TryParse(name, true, out KeyCode key) ? key : throw new ArgumentException($"no key '{name}'");

        private void Click(string target)
        {
            // The pointer moves first, then press and release each get their own frame.
            PointAt(target);
            EngineHost.SetMouseButton(0, true);
            EngineHost.RunFrame();
            EngineHost.SetMouseButton(0, false);
            EngineHost.RunFrame();
        }

        /// <summary>An object's name or path, or a world point "X Y".</summary>
        private static void PointAt(string target)
        {
            // Only text that is exactly two space-separated numbers is a point: 3 -4 is the world
            // point (3, -4), while seat 3 or a single number goes to Find as a name. An object
            // named like two numbers therefore cannot be pointed at by name.
            string[] parts = target.Split(' ');
            if (parts.Length == 2
                && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                EngineHost.SetPointerAtWorld(new Vector3(x, y, 0));
                return;
            }
            EngineHost.SetPointerAtWorld(Where(Find(target)));
        }

        /// <summary>The centre of the object's collider, else its position.</summary>
        public static Vector3 Where(GameObject go)
        {
            // A disabled collider is ignored; the centre comes from the world-space bounds, so an
            // offset collider gives its own centre rather than the object's position.
            Collider2D collider = go.GetComponent<Collider2D>();
            return collider != null && collider.enabled ? collider.bounds.center : go.transform.position;
        }

        /// <summary>The active object of that name; "a/b" is b whose parent is a.</summary>
        public static GameObject Find(string path)
        {
            if (path.Length == 0) throw new ArgumentException("name an object");
            string[] names = path.Split('/');
            // Only objects active in the hierarchy count, and names match exactly and
            // case-sensitively.
            List<GameObject> found = EngineHost.Objects.Where(go => go.activeInHierarchy && Matches(go.transform, names)).ToList();
            if (found.Count == 0) throw new ArgumentException($"no active object '{path}'");
            // Two or more matches are an error, so a repeated name must be narrowed with its
            // parent.
            if (found.Count > 1) throw new ArgumentException($"'{path}' names {found.Count} objects: give its parent, as parent/{names.Last()}");
            return found[0];
        }

        private static bool Matches(Transform t, string[] names)
        {
            // Walks from the last name upwards, one parent per step. The path need not reach a
            // root, so seats/seat3 matches seat3 under seats wherever that sits; it fails if a
            // parent is missing or has another name.
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != names[i]) return false;
            }
            return true;
        }

        private void Show()
        {
            // Roots are taken from a copied list, and only those active themselves are kept; each
            // is printed with its subtree.
            foreach (GameObject root in EngineHost.Objects.Where(go => go.transform.parent == null && go.activeSelf).ToList())
            {
                // These two service objects are left out of the listing.
                if (root.name == "MouseEventProccessor" || root.name == "SoundManager") continue;
                Show(root.transform, 0);
            }
        }

        private void Show(Transform t, int depth)
        {
            // Two spaces of indent per level.
            var line = new System.Text.StringBuilder(new string(' ', depth * 2) + t.name);
            ObjectSequence sequence = t.GetComponent<ObjectSequence>();
            ObjectSequenceNumberDisplay display = t.GetComponent<ObjectSequenceNumberDisplay>();
            if (sequence != null && sequence.children.Length > 0)
            {
                // A clear child shows nothing, so its name, which may be the answer, is not told.
                SpriteRenderer shown = sequence.CurrentChild.GetComponent<SpriteRenderer>();
                line.Append(shown != null && shown.color.a == 0 ? " [shows (clear)]" : $" [shows {sequence.CurrentChild.name}]");
            }
            if (display != null) line.Append($" = {display.currentNumber}");
            LifeHUD lives = t.GetComponent<LifeHUD>();
            // Lives are counted as the active children of the LifeHUD.
            if (lives != null) line.Append($" lives {lives.transform.Cast<Transform>().Count(life => life.gameObject.activeSelf)}");
            TMP_Text text = t.GetComponent<TMP_Text>();
            if (text != null) line.Append($" \"{text.text}\"");
            SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.color.a == 0) line.Append(" (clear)");
            if (t.GetComponent<EDUGrayscale>() != null) line.Append(" (grey)");
            Collider2D collider = t.GetComponent<Collider2D>();
            if (collider != null && collider.enabled)
            {
                Vector3 at = collider.bounds.center;
                line.Append(string.Format(CultureInfo.InvariantCulture, " @({0:0.##}, {1:0.##})", at.x, at.y));
            }
            Print(line.ToString());
            // A number display's children are not listed, since its number already says what they
            // show.
            if (display != null) return;
            foreach (Transform child in t)
            {
                if (!child.gameObject.activeSelf) continue;
                // Inside a sequence, bare options with no children and no collider are skipped,
                // since the shows note already names the one shown; children that have their own
                // children or a collider still print.
                if (sequence != null && child.childCount == 0 && child.GetComponent<Collider2D>() == null) continue;
                Show(child, depth + 1);
            }
        }
    }
}
