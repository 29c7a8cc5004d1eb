using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Heist;
using UnityEngine;
using UnityEngine.UI;

namespace Heist.Example
{
    /// <summary>
    /// Does the Unity player's part for the built scene: runs frames, passes on typed input, and
    /// prints what the screen shows. A path names objects from a root down, separated by '/';
    /// "Name[i]" picks the i-th sibling of that name, counting from 0.
    /// </summary>
    public class Host
    {
        readonly TextWriter output;

        public Host(bool tutorial, TextWriter output)
        {
            this.output = output;
            SceneBuilder.Build(tutorial);
            // The pointer rests mid-screen, away from the edges that pan the camera.
            Engine.MoveMouse(Screen.width / 2, Screen.height / 2);
            Run(1);
        }

        /// <summary>True once the game has quit or loaded another scene.</summary>
        public bool Ended => Engine.QuitRequested || Engine.LoadedScene != null;

        /// <summary>Runs one typed command: run N, key NAME, click PATH, click X Y, drag PATH PATH, scroll N, show [PATH].</summary>
        public void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "run": Run(int.Parse(argument)); break;
                case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), argument, true)); break;
                case "click":
                    string[] xy = argument.Split(' ');
                    if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) ClickAt(x, float.Parse(xy[1], CultureInfo.InvariantCulture));
                    else Click(argument);
                    break;
                case "drag":
                    string[] paths = argument.Split(' ');
                    Drag(paths[0], paths[1]);
                    break;
                case "scroll": Scroll(float.Parse(argument, CultureInfo.InvariantCulture)); break;
                case "show": Show(argument); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }

        public void Run(int frames)
        {
            for (int i = 0; i < frames && !Ended; i++)
            {
                Engine.Step();
                Layout();
            }
        }

        public void Key(KeyCode key)
        {
            Engine.PressKey(key);
            Run(1);
        }

        /// <summary>Presses and releases the mouse on an object: a UI element at its centre, or a
        /// world object (one without a RectTransform) through the map.</summary>
        public void Click(string path)
        {
            GameObject target = Resolve(path);
            if (target.transform is RectTransform)
            {
                ClickAt(target.transform.position.x, target.transform.position.y);
                return;
            }
            Engine.WorldTarget = target;
            ClickAt(SceneBuilder.MapClickPoint.x, SceneBuilder.MapClickPoint.y);
            Engine.WorldTarget = null;
        }

        public void ClickAt(float x, float y)
        {
            Engine.MoveMouse(x, y);
            Engine.SetMouseButton(true);
            Run(1);
            Engine.SetMouseButton(false);
            Run(2);
        }

        /// <summary>Presses on one object, moves to the other and releases there.</summary>
        public void Drag(string fromPath, string toPath)
        {
            Vector3 from = Resolve(fromPath).transform.position;
            Vector3 to = Resolve(toPath).transform.position;
            Engine.MoveMouse(from.x, from.y);
            Engine.SetMouseButton(true);
            Run(1);
            Engine.MoveMouse(to.x, to.y);
            Run(1);
            Engine.SetMouseButton(false);
            Run(2);
        }

        public void Scroll(float amount)
        {
            Engine.Scroll(amount);
            Run(2);
        }

        /// <summary>Finds an object by path, active or not; throws when nothing has that path.</summary>
        public GameObject Resolve(string path)
        {
            GameObject found = null;
            IEnumerable<Transform> candidates = Engine.Roots.Select(r => r.transform);
            foreach (string part in path.Trim('/').Split('/'))
            {
                string name = part;
                int index = 0;
                int bracket = part.LastIndexOf('[');
                if (bracket > 0 && part.EndsWith("]"))
                {
                    name = part.Substring(0, bracket);
                    index = int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2));
                }
                Transform match = candidates.Where(t => t.gameObject.name == name).ElementAtOrDefault(index);
                if (match == null) throw new ArgumentException("nothing at " + path);
                found = match.gameObject;
                candidates = Children(match);
            }
            return found;
        }

        /// <summary>Prints every active object under the path that shows something: texts, images,
        /// buttons, clickable world objects and the camera's view, with each rectangle's centre.</summary>
        public void Show(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                foreach (GameObject root in Engine.Roots.ToList()) ShowTree(root, root.name);
            }
            else
            {
                GameObject start = Resolve(path);
                if (start.activeInHierarchy) ShowTree(start, path.Trim('/'));
            }
        }

        void ShowTree(GameObject go, string path)
        {
            if (!go.activeSelf) return;
            List<string> parts = new List<string>();
            Text text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text) && go.transform.parent?.GetComponent<Button>() == null)
                parts.Add("text \"" + text.text.Replace("\n", "\\n") + "\"" + (text.color.a < 1 ? " faded" : ""));
            Image image = go.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) parts.Add("image " + image.sprite.name);
            if (image != null && image.fillAmount < 1) parts.Add("fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                Transform caption = go.transform.Find("Caption");
                parts.Add("button \"" + (caption == null ? "" : caption.GetComponent<Text>().text) + "\" " + (button.interactable ? "on" : "off"));
            }
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.sprite != null) parts.Add("sprite " + sprite.sprite.name);
            Camera camera = go.GetComponent<Camera>();
            Vector3 at = go.transform.position;
            if (camera != null) parts.Add(string.Format(CultureInfo.InvariantCulture, "camera at ({0:0.##},{1:0.##},{2:0.##}), field of view {3:0.##}", at.x, at.y, at.z, camera.fieldOfView));
            Interactable spot = go.GetComponent<Interactable>();
            if (spot != null) parts.Add(spot.GetType().Name + " on the map" + (spot.show ? ", menu open" : ""));
            if (parts.Count > 0)
            {
                Vector3 centre = go.transform.position;
                string where = go.transform is RectTransform ? string.Format(CultureInfo.InvariantCulture, " @({0:0},{1:0})", centre.x, centre.y) : "";
                output.WriteLine(path + "  " + string.Join(", ", parts) + where);
            }
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject child = t.GetChild(i).gameObject;
                int sameName = Enumerable.Range(0, t.childCount).Count(j => t.GetChild(j).gameObject.name == child.name);
                int index = Enumerable.Range(0, i).Count(j => t.GetChild(j).gameObject.name == child.name);
                ShowTree(child, path + "/" + child.name + (sameName > 1 ? "[" + index + "]" : ""));
            }
        }

        /// <summary>What a layout group and anchors do in the scene: the shown crew cards stand in a
        /// column, and a modal on the canvas itself stands at the screen's centre.</summary>
        void Layout()
        {
            List<Transform> cards = Children(Resolve(SceneBuilder.CardsPath).transform).Where(c => c.gameObject.activeSelf).ToList();
            for (int i = 0; i < cards.Count; i++)
            {
                ((RectTransform)cards[i]).anchoredPosition = new Vector2(110, 820 - 130 * i);
            }
            foreach (Transform modal in Children(Resolve("Canvas").transform).Where(c => c.GetComponent<Heist.UI.Modal>() != null))
            {
                ((RectTransform)modal).anchoredPosition = new Vector2(Screen.width / 2, Screen.height / 2);
            }
        }

        static IEnumerable<Transform> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);
    }
}
