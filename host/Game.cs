/*
 * Drives the game from text commands. Start sets the OCR address and data path, registers every
 * scene builder and restarts on the main scene. Command then splits each line into words and hands
 * off to Player or to the helpers here. Find, Click and Type look objects up by exact name among
 * Player.sceneObjects that are active in the hierarchy, taking the Nth match counted from 1.
 * Screen builds a text dump of what a user would see, leaving out anything inside a Panel that is
 * off screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Stands in for the Unity player: starts the game and carries out the typed commands.</summary>
    public static class Game
    {
        public static void Start(string ocrAddress = null, string dataPath = null)
        {
            // A null argument leaves the current ocrAddress or DataPath unchanged. Both are set,
            // and scenes registered, before the main scene is restarted.
            if (ocrAddress != null) Scenes.ocrAddress = ocrAddress;
            if (dataPath != null) Parse.GameServer.DataPath = dataPath;
            Scenes.RegisterAll();
            Player.Restart(MAppConstants.SCENE_MAIN);
        }

        public static IEnumerable<GameObject> Named(string name)
        {
            // Objects inactive in the hierarchy are filtered out, so a hidden object with the same
            // name never counts toward the index.
            return Player.sceneObjects.Where(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject Find(string name, int index = 1)
        {
            // The index is 1-based: index 2 skips one match and takes the second. An index of 0 or
            // less gives Skip a count of zero or below, which skips nothing, so the first match is
            // taken.
            var found = Named(name).Skip(index - 1).FirstOrDefault();
            if (found == null) throw new ArgumentException("No active object named " + name);
            return found;
        }

        public static void Click(string name, int index = 1)
        {
            var button = Find(name, index).GetComponent<Button>();
            // A missing Button and an unclickable one raise the same exception, which Program
            // prints as an error line.
            if (button == null || !clickable(button)) throw new InvalidOperationException(name + " is not a button that can be clicked");
            button.onClick.Invoke();
        }

        public static void Type(string name, string text)
        {
            // Only the first active match is used, and the new text replaces whatever the field
            // held.
            Find(name).GetComponent<InputField>().text = text;
        }

        /// <summary>Moves the pressed mouse from one point to another over some frames, and hands the drag to the UI handlers of the object named.</summary>
        public static void Drag(Vector2 from, Vector2 to, int frames = 10, string target = null)
        {
            // With no target the drag only moves the mouse. With a target, all of its components
            // are fetched once and filtered by handler interface for each phase.
            var handlers = target == null ? new Component[0] : Find(target).GetComponents<Component>();
            Player.SetMouse(from.x, from.y, true);
            var data = new PointerEventData { position = from };
            foreach (var h in handlers.OfType<IBeginDragHandler>()) h.OnBeginDrag(data);
            Player.Frame();
            var last = from;
            // Steps run from 1 to frames, so the last step lands exactly on to. With frames 10 and
            // a drag from (0,0) to (100,0), each step moves 10 and delta is (10,0). A frames value
            // of 0 or less skips the loop, so only the begin and end events are sent.
            for (int i = 1; i <= frames; i++)
            {
                var p = Vector2.Lerp(from, to, (float)i / frames);
                Player.SetMouse(p.x, p.y, true);
                data = new PointerEventData { position = p, delta = p - last };
                foreach (var h in handlers.OfType<IDragHandler>()) h.OnDrag(data);
                Player.Frame();
                last = p;
            }
            // The mouse is released at to before the end handlers run, and one more frame follows.
            Player.SetMouse(to.x, to.y, false);
            foreach (var h in handlers.OfType<IEndDragHandler>()) h.OnEndDrag(new PointerEventData { position = to });
            Player.Frame();
        }

        public static void Push(string message)
        {
            // Uses the first scene object that has the push component. First throws when there is
            // none, and the caller reports that as an error.
            Player.sceneObjects.Select(o => o.GetComponent<Pushwoosh>()).First(p => p != null).deliverPush(message);
        }

        static bool clickable(Button button)
        {
            bool blocked = false;
            // Walks up through every ancestor, so a CanvasGroup with interactable false anywhere
            // above the button blocks it.
            for (var t = button.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                blocked |= group != null && !group.interactable;
            }
            return button.enabled && button.interactable && !blocked;
        }

        /// <summary>Not inside a panel that is off screen.</summary>
        static bool visible(GameObject go)
        {
            // Any off-screen Panel on the object or an ancestor hides it, even when the object
            // itself is active.
            for (var t = go.transform; t != null; t = t.parent)
            {
                var panel = t.GetComponent<Panel>();
                if (panel != null && !onScreen(panel)) return false;
            }
            return true;
        }

        /// <summary>
        /// A panel counts as on screen when it is active and its animatablePosition is within 0.01
        /// of 0.5. For example, 0.495 passes and 0.52 does not.
        /// </summary>
        static bool onScreen(Panel panel) { return panel.gameObject.activeInHierarchy && Math.Abs(panel.animatablePosition - 0.5f) < 0.01f; }

        public static string Screen()
        {
            // Computed once so that the text, image, input and button sections all share the same
            // visibility filter.
            var live = Player.sceneObjects.Where(o => o.activeInHierarchy && visible(o)).ToList();
            var s = new StringBuilder();
            s.AppendLine("scene: " + Player.sceneName);
            // Panels are gathered from all active objects, not only the visible ones, so a panel
            // nested in an off-screen panel can still appear here.
            s.AppendLine("panels: " + string.Join(", ", Player.sceneObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Panel>()).Where(onScreen).Select(p => p.name)));
            // Empty texts are skipped, and newlines become " | " so each entry stays on one line.
            foreach (var t in live.SelectMany(o => o.GetComponents<Text>()).Where(t => t.text.Length > 0)) s.AppendLine("text " + t.name + ": " + t.text.Replace("\n", " | "));
            foreach (var i in live.SelectMany(o => o.GetComponents<Image>()).Where(i => i.sprite != null)) s.AppendLine("image " + i.name + ": " + i.sprite.name);
            foreach (var i in live.SelectMany(o => o.GetComponents<InputField>())) s.AppendLine("input " + i.name + ": " + i.text);
            // Buttons that fail the clickable check are listed with an "(off)" mark rather than
            // left out.
            s.AppendLine("buttons: " + string.Join(", ", live.SelectMany(o => o.GetComponents<Button>()).Select(b => b.name + (clickable(b) ? "" : " (off)"))));
            // Labels and opened URLs are printed in full, whatever panels are on screen.
            foreach (var l in Player.guiLabels) s.AppendLine("label: " + l.Replace("\n", " | "));
            foreach (var u in Player.openedUrls) s.AppendLine("opened: " + u);
            return s.ToString();
        }

        /// <summary>Carries out one command line; false when the host should stop.</summary>
        public static bool Command(string line)
        {
            // Splitting drops empty entries, so runs of spaces act as one separator. A blank line
            // does nothing and keeps the loop going.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            // rest holds everything after the command word, so type, picture and push can take
            // text that contains spaces.
            string rest = line.Trim().Substring(words[0].Length).Trim();
            // Numbers are parsed with the invariant culture, so the decimal mark is always a
            // point. A missing or malformed word throws, and Program reports the error.
            Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                // With no count a single frame runs. Counts are cast from float, so 2.7 becomes 2.
                case "run": Player.RunFrames(words.Length > 1 ? (int)number(1) : 1); break;
                case "wait": Player.RunSeconds(number(1)); break;
                case "load": Player.LoadScene(words[1]); break;
                case "restart": Player.Restart(MAppConstants.SCENE_MAIN); break;
                case "show": Console.Write(Screen()); break;
                case "click": Click(words[1], words.Length > 2 ? (int)number(2) : 1); break;
                // The text is what follows the name, so "type street Main Road 4" sets street to
                // "Main Road 4".
                case "type": Type(words[1], rest.Substring(words[1].Length).Trim()); break;
                case "drag":
                    // Four coordinates are required. The frame count defaults to 10, and the
                    // seventh word names the target.
                    Drag(new Vector2(number(1), number(2)), new Vector2(number(3), number(4)), words.Length > 5 ? (int)number(5) : 10, words.Length > 6 ? words[6] : null);
                    break;
                // The word none clears the picture; any other text is stored as given.
                case "picture": Player.cameraPicture = rest == "none" ? null : rest; break;
                case "push": Push(rest); break;
                // Only quit returns false, which ends the read loop in Program.
                case "quit": return false;
                // Any unknown word, help included, prints this list.
                default: Console.WriteLine("Commands: run N, wait S, load SCENE, restart, show, click NAME [N], type NAME TEXT, drag X1 Y1 X2 Y2 [FRAMES] [NAME], picture FILE|none, push TEXT, quit"); break;
            }
            return true;
        }
    }
}
