// What the player sees, read off the scene: paths of objects (names from the root joined by '/'; a later sibling
// of the same name gets "#2", "#3"...), found by their full path or a unique suffix, and the `show` listing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Each object's path is worked out once, in the constructor, so objects created or renamed
    /// afterwards are not seen by Find or Show until a new SceneView is built.
    /// </summary>
    internal sealed class SceneView
    {
        private const int MaxTextLength = 100;

        /// <summary>
        /// Filled depth-first, with a parent before its children and siblings in their transform
        /// order; Show lists items in this order.
        /// </summary>
        private readonly List<KeyValuePair<string, GameObject>> _nodes = new List<KeyValuePair<string, GameObject>>();
        /// <summary>
        /// How many paths end with each suffix. For example, "A/B" and "C/B" give "B" a count of 2
        /// and each full path a count of 1. ShortPath treats a count of 1 as unique.
        /// </summary>
        private readonly Dictionary<string, int> _suffixCounts = new Dictionary<string, int>();

        public SceneView(GameObject projectRoot)
        {
            // The scene's roots, then the project context's.
            AddAll(EngineRuntime.GetRootGameObjects().OrderBy(r => r == projectRoot), "");
            foreach (KeyValuePair<string, GameObject> node in _nodes)
            {
                // Each node's full path is counted as one of its own suffixes.
                foreach (string suffix in Suffixes(node.Key))
                {
                    int count;
                    _suffixCounts.TryGetValue(suffix, out count);
                    _suffixCounts[suffix] = count + 1;
                }
            }
        }

        public GameObject Find(string path)
        {
            path = (path ?? "").Trim().Trim('/');
            List<KeyValuePair<string, GameObject>> found = _nodes.Where(n => n.Key == path).ToList();
            if (found.Count == 0)
            {
                // Only reached when no full path matches exactly, so a full path always wins. The
                // leading "/" keeps matches on whole segments: "Button" matches "Panel/Button" but
                // not "Panel/OkButton".
                found = _nodes.Where(n => n.Key.EndsWith("/" + path, StringComparison.Ordinal)).ToList();
            }
            // Among several matches, the only active one wins, e.g. a shown copy beside hidden
            // ones.
            if (found.Count > 1 && found.Count(n => n.Value.activeInHierarchy) == 1)
            {
                found = found.Where(n => n.Value.activeInHierarchy).ToList();
            }
            if (found.Count == 1)
            {
                return found[0].Value;
            }
            if (found.Count == 0)
            {
                throw new ArgumentException("no object at " + path);
            }
            // Names at most five of the matching paths.
            throw new ArgumentException("ambiguous path " + path + ": " + string.Join(" | ", found.Take(5).Select(n => n.Key)));
        }

        // One line per item: open screens and dialogs first, then the texts, buttons, inputs and toggles of active objects.
        public string Show()
        {
            // Screens and dialogs go into the header and everything else into items, so screens
            // and dialogs print first whatever the node order.
            StringBuilder header = new StringBuilder();
            StringBuilder items = new StringBuilder();
            // The screen manager's object holds the screens; with screens, only what is under their root is on show.
            Transform screens = _nodes.Select(n => n.Value.transform)
                .FirstOrDefault(t => t.GetComponents<Component>().Any(c => c.GetType().Name == "ScreenManager"));
            foreach (KeyValuePair<string, GameObject> node in _nodes)
            {
                GameObject gameObject = node.Value;
                // When a ScreenManager exists, objects under any other root (such as the project
                // context) are skipped.
                if (!gameObject.activeInHierarchy || (screens != null && gameObject.transform.root != screens.root))
                {
                    continue;
                }
                string path = ShortPath(node.Key);
                // A screen is a direct child of the screen manager's object.
                if (screens != null && gameObject.transform.parent == screens)
                {
                    header.AppendLine("screen " + path);
                }
                foreach (Component component in gameObject.GetComponents<Component>())
                {
                    if (GameTypes.IsA(component.GetType(), "MessageBoxBase"))
                    {
                        header.AppendLine("dialog " + path);
                    }
                    Describe(component, path, items);
                }
            }
            foreach (string label in EngineRuntime.GuiLabels)
            {
                items.AppendLine("gui " + label);
            }
            // TrimEnd removes the last AppendLine's newline.
            return (header.ToString() + items).TrimEnd();
        }

        private static void Describe(Component component, string path, StringBuilder items)
        {
            // An input field is listed even when disabled; toggles and buttons only when enabled
            // and interactable.
            if (component is TMP_InputField input)
            {
                items.AppendLine("input " + path + " \"" + Clip(input.text) + "\"");
            }
            else if (component is Toggle toggle && toggle.enabled && toggle.IsInteractable())
            {
                items.AppendLine("toggle " + path + (toggle.isOn ? " on" : " off"));
            }
            else if (component is Button button && button.enabled && button.IsInteractable())
            {
                // GetComponentsInChildren includes the button's own object, so its first non-empty
                // text is taken as the label.
                string label = button.GetComponentsInChildren<TMP_Text>().Select(t => t.text).FirstOrDefault(t => !string.IsNullOrEmpty(t));
                items.AppendLine("button " + path + (label != null ? " \"" + Clip(label) + "\"" : ""));
            }
            else if (component is TMP_Text text && text.enabled && !string.IsNullOrEmpty(text.text)
                && (component.transform.parent == null || component.transform.parent.GetComponent<Selectable>() == null))
            {
                // Only reached when the text's parent has no Selectable, so a button's or input's
                // caption is not listed a second time as text.
                items.AppendLine("text " + path + " \"" + Clip(text.text) + "\"");
            }
        }

        private static string Clip(string text)
        {
            // "a\r\nb" becomes "a / b". A line longer than 100 characters keeps its first 100 and
            // gains "...".
            string line = text.Replace("\r", "").Replace("\n", " / ");
            return line.Length > MaxTextLength ? line.Substring(0, MaxTextLength) + "..." : line;
        }

        private void Add(GameObject gameObject, string path)
        {
            _nodes.Add(new KeyValuePair<string, GameObject>(path, gameObject));
            // Recurses into the children, with this object's path plus "/" as their prefix.
            AddAll(Enumerable.Range(0, gameObject.transform.childCount).Select(i => gameObject.transform.GetChild(i).gameObject), path + "/");
        }

        private void AddAll(IEnumerable<GameObject> siblings, string prefix)
        {
            // Counts names within one sibling group only: the first "Item" keeps its name, the
            // next becomes "Item#2", then "Item#3".
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (GameObject sibling in siblings)
            {
                int count;
                seen.TryGetValue(sibling.name, out count);
                seen[sibling.name] = count + 1;
                Add(sibling, prefix + (count == 0 ? sibling.name : sibling.name + "#" + (count + 1)));
            }
        }

        private static IEnumerable<string> Suffixes(string path)
        {
            string[] segments = path.Split('/');
            // Goes from the last segment backwards, so "A/B/C" yields "C", "B/C", then "A/B/C",
            // shortest first.
            for (int i = segments.Length - 1; i >= 0; i--)
            {
                yield return string.Join("/", segments, i, segments.Length - i);
            }
        }

        // The shortest end of the path that names this object alone.
        private string ShortPath(string path)
        {
            // Uniqueness counts every node, active or not, so a name shared with a hidden object
            // still needs a longer suffix.
            return Suffixes(path).FirstOrDefault(s => _suffixCounts[s] == 1) ?? path;
        }
    }
}
