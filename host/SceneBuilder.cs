// Builds a scene's objects as the scene file would hold them: the installers on their root objects, their empty
// serialized fields filled by the engine stand-in's rule (SceneFiller) and by SceneTable where the rule cannot know.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Used once per scene build. Build first installs LoadTextAsset and ProvideField as
    /// SceneFiller's hooks, so every field filled afterwards passes through ProvideField. Build
    /// then creates the installer roots, the placed components and the behaviour roots, applies
    /// SceneTable.Values and the start state, and collects the injectable behaviours. The _single
    /// and _shared caches make repeated requests for the same slot return one object.
    /// </summary>
    internal sealed class SceneBuilder
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly GameTypes _types;
        /// <summary>
        /// Holds one component per placement key, which is a "Class.field" key or a class name. It
        /// is filled by CreateStandalone and by ProvideField on first request.
        /// </summary>
        private readonly Dictionary<string, Component> _single = new Dictionary<string, Component>();
        /// <summary>
        /// Holds one value per SceneTable.Shared slot, so every field mapped to the same slot
        /// receives the same object.
        /// </summary>
        private readonly Dictionary<string, object> _shared = new Dictionary<string, object>();
        /// <summary>
        /// Maps a member name, a class name or a "Class.field" key, to the name of the object it is
        /// placed under.
        /// </summary>
        private readonly Dictionary<string, string> _placeOf = new Dictionary<string, string>();
        /// <summary>
        /// Holds every root object built. Parent searches these roots, and Build collects
        /// behaviours from them.
        /// </summary>
        private readonly List<GameObject> _roots = new List<GameObject>();
        /// <summary>
        /// An inactive holder for templates. It is never added to _roots, so its contents stay out
        /// of Behaviours, though SetValues and SetStartState still reach them.
        /// </summary>
        private GameObject _prefabs;

        public SceneBuilder(GameTypes types)
        {
            _types = types;
            // A group's first entry names the parent and the rest are its members. For example,
            // {"Canvas","A","B"} maps A and B to Canvas. A later group overwrites an earlier
            // mapping for the same name.
            foreach (string[] group in SceneTable.Placements)
            {
                for (int i = 1; i < group.Length; i++)
                {
                    _placeOf[group[i]] = group[0];
                }
            }
        }

        public List<MonoInstaller> MonoInstallers { get; } = new List<MonoInstaller>();

        public List<InstallerBase> Installers { get; } = new List<InstallerBase>();

        // Everything the scene context injects, children before parents (prefabs stay out).
        public List<MonoBehaviour> Behaviours { get; } = new List<MonoBehaviour>();

        // The objects to hide once the scene has loaded (awake, as in the scene): the screens but the first, and the
        // objects that start hidden.
        public List<GameObject> HiddenOnLoad { get; } = new List<GameObject>();

        public void Build(SceneSpec spec)
        {
            // The hooks are static, so they must be set before any Fill or CreateChild call. The
            // builder that set them last is the one they use.
            SceneFiller.TextAssetSource = LoadTextAsset;
            SceneFiller.FieldSource = ProvideField;
            _prefabs = new GameObject("Prefabs");
            // Set inactive so every template placed under it is inactive in the hierarchy.
            _prefabs.SetActive(false);
            // Installers keep the spec's order. A missing type is warned about and skipped. A
            // MonoInstaller gets its own root and is filled at once. Any other installer is made
            // with its parameterless constructor.
            foreach (string name in spec.Installers)
            {
                Type type = _types.Find(name);
                if (type == null)
                {
                    Debug.LogWarning("host: " + name + " is not in the build; the scene goes on without it");
                }
                else if (typeof(MonoInstaller).IsAssignableFrom(type))
                {
                    MonoInstallers.Add((MonoInstaller)AddRoot(name, type));
                }
                else
                {
                    Installers.Add((InstallerBase)Activator.CreateInstance(type));
                }
            }
            if (spec.Bindings != null)
            {
                // Added after the named installers, so it comes last in Installers.
                Installers.Add(new ImpliedInstaller(_types, spec.Bindings));
            }
            if (spec.HasScreens)
            {
                // Creates each placed member not already made while the installers were filled.
                // The _single check keeps one object per name.
                CreateStandalone(spec.Screens);
            }
            // Behaviour names missing from the build are skipped without a warning.
            foreach (string name in spec.Behaviours)
            {
                Type type = _types.Find(name);
                if (type != null)
                {
                    AddRoot(name, type);
                }
            }
            // Values and start state are applied only once every object exists. Injectable
            // behaviours are gathered last, so objects created during filling are included.
            SetValues();
            SetStartState();
            foreach (GameObject root in _roots)
            {
                Behaviours.AddRange(SceneContext.GetInjectableMonoBehaviours(root));
            }
        }

        /// <summary>
        /// Fills the component right after adding it. Fields resolved here may create further
        /// children and new roots.
        /// </summary>
        private Component AddRoot(string name, Type type)
        {
            GameObject root = new GameObject(name);
            _roots.Add(root);
            Component component = root.AddComponent(type);
            SceneFiller.Fill(component);
            return component;
        }

        private void CreateStandalone(string[] screens)
        {
            // A null screens list takes every placement group.
            foreach (string[] group in SceneTable.Placements.Where(g => screens == null || screens.Contains(g[0])))
            {
                for (int i = 1; i < group.Length; i++)
                {
                    Type type = _types.Find(group[i]);
                    if (type != null && !_single.ContainsKey(group[i]) && typeof(Component).IsAssignableFrom(type))
                    {
                        _single[group[i]] = SceneFiller.CreateChild(Parent(group[0]), group[i], type);
                    }
                }
            }
        }

        // The object named so in the scene built so far (a new root when there is none).
        private Transform Parent(string name)
        {
            // Searches the roots in creation order, depth first, so the first match wins. When
            // nothing matches, a new root is created and added to _roots, so later calls find it.
            foreach (GameObject root in _roots)
            {
                Transform found = FindDeep(root.transform, name);
                if (found != null)
                {
                    return found;
                }
            }
            GameObject created = new GameObject(name, typeof(RectTransform));
            _roots.Add(created);
            return created.transform;
        }

        private static Transform FindDeep(Transform node, string name)
        {
            if (node.name == name)
            {
                return node;
            }
            for (int i = 0; i < node.childCount; i++)
            {
                Transform found = FindDeep(node.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static TextAsset LoadTextAsset(string fieldName)
        {
            // Leading underscores are dropped to get the file name, and "ptBr" maps to "pt". For
            // example, a field "_en" loads Data/dictionaries/en.txt under the app's base
            // directory. A missing file is warned about and yields null.
            string code = fieldName.TrimStart('_') == "ptBr" ? "pt" : fieldName.TrimStart('_');
            string path = Path.Combine(AppContext.BaseDirectory, "Data", "dictionaries", code + ".txt");
            if (!File.Exists(path))
            {
                Debug.LogWarning("host: no dictionary at " + path);
                return null;
            }
            return new TextAsset(File.ReadAllText(path)) { name = code };
        }

        // Asked by the fill rule for every empty field first; null lets the rule fill it.
        private object ProvideField(object owner, FieldInfo field)
        {
            // Non-component owners get null, leaving the field to the fill rule. Checks then run
            // in a fixed order: Self, Shared, Labels, Prefabs, the power-up pack, linked fields,
            // array lengths, and then placement or a changed class.
            Component component = owner as Component;
            if (component == null)
            {
                return null;
            }
            // Keyed by the declaring class, so an inherited field matches under its base class's
            // name.
            string key = field.DeclaringType.Name + "." + field.Name;
            Type fieldType = field.FieldType;
            string slot;
            string prefab;
            int length;
            if (SceneTable.Self.Contains(key))
            {
                // The component comes from the owner's own object, and is added there if it is not
                // present.
                return component.GetComponent(fieldType) ?? component.gameObject.AddComponent(fieldType);
            }
            if (SceneTable.Shared.TryGetValue(key, out slot))
            {
                object value;
                if (!_shared.TryGetValue(slot, out value))
                {
                    string shelf;
                    // The first requester creates the shared object, under its placement parent
                    // when it has one, else under the requesting component. Later requesters
                    // receive the cached value.
                    Transform parent = _placeOf.TryGetValue(key, out shelf) ? Parent(shelf) : component.transform;
                    value = Pick(SceneFiller.CreateChild(parent, field.Name, ComponentType(fieldType)), fieldType);
                    _shared[slot] = value;
                }
                return value;
            }
            string label;
            if (SceneTable.Labels.TryGetValue(key, out label))
            {
                TMP_Text text = (TMP_Text)SceneFiller.CreateChild(component.transform, field.Name, typeof(TextMeshProUGUI));
                text.text = label;
                return Pick(text, fieldType);
            }
            if (SceneTable.Prefabs.TryGetValue(key, out prefab))
            {
                return MakePrefab(field, prefab);
            }
            if (key == "PowerUpPackLocalizator._powerups")
            {
                return PackTexts(fieldType.GetElementType());
            }
            object linked = Linked(key, component);
            if (linked != null)
            {
                return linked;
            }
            string inside;
            // An Inside entry names another field of the same class whose object holds the new
            // children. That field is read from the component, so it must already hold an object.
            // An empty entry keeps the component's own object.
            Transform holder = SceneTable.Inside.TryGetValue(key, out inside) && inside.Length > 0
                ? ObjectOf(field.DeclaringType.GetField(inside, FieldFlags).GetValue(component)).transform
                : component.transform;
            if (SceneTable.Lengths.TryGetValue(key, out length))
            {
                return MakeArray(holder, field.Name, fieldType.GetElementType(), length);
            }
            string className;
            // SceneTable.Classes can replace the field's declared type with a named game class. An
            // unknown class name yields null.
            Type type = SceneTable.Classes.TryGetValue(key, out className) ? _types.Find(className) : fieldType;
            if (type == null)
            {
                return null;
            }
            string place;
            // The field's own key is checked for a placement before its class name. Either way,
            // only one component exists per key.
            string single = _placeOf.TryGetValue(key, out place) ? key : _placeOf.TryGetValue(type.Name, out place) ? type.Name : null;
            if (single != null)
            {
                Component placed;
                if (!_single.TryGetValue(single, out placed))
                {
                    placed = SceneFiller.CreateChild(Parent(place), field.Name, ComponentType(type));
                    _single[single] = placed;
                }
                return Pick(placed, fieldType);
            }
            // A new child is created only when the type was replaced or an Inside entry exists,
            // even an empty one. Otherwise null leaves the field to the fill rule.
            if (type != fieldType || inside != null)
            {
                return Pick(SceneFiller.CreateChild(holder, field.Name, ComponentType(type)), fieldType);
            }
            return null;
        }

        private static Type ComponentType(Type type)
        {
            // GameObject and Transform requests get a RectTransform object, so the holder is a UI
            // object.
            return type == typeof(GameObject) || type == typeof(Transform) ? typeof(RectTransform) : type;
        }

        // A field's object, whether the field holds a GameObject or a component.
        private static GameObject ObjectOf(object value)
        {
            return value as GameObject ?? ((Component)value).gameObject;
        }

        /// <summary>
        /// A GameObject field gets the component's object. Otherwise the field gets the component
        /// itself if it fits, else the same object's component of the field's type.
        /// </summary>
        private static object Pick(Component component, Type fieldType)
        {
            if (fieldType == typeof(GameObject))
            {
                return component.gameObject;
            }
            return fieldType.IsInstanceOfType(component) ? component : component.GetComponent(fieldType);
        }

        // A template out of the scene, named after its class; with more classes, they sit on a child of it.
        private object MakePrefab(FieldInfo field, string classes)
        {
            // A single class yields a child of that name under the holder. For "A,B,C", it yields
            // an object "A" whose child "View" carries A, with B and C added and each filled. In
            // that case the object is returned whatever the field's type.
            string[] names = classes.Split(',');
            Type type = _types.Find(names[0]);
            if (type == null)
            {
                return null;
            }
            if (names.Length == 1)
            {
                return Pick(SceneFiller.CreateChild(_prefabs.transform, names[0], type), field.FieldType);
            }
            GameObject prefab = new GameObject(names[0], typeof(RectTransform));
            prefab.transform.SetParent(_prefabs.transform, false);
            Component main = SceneFiller.CreateChild(prefab.transform, "View", type);
            foreach (string name in names.Skip(1))
            {
                Type extra = _types.Find(name);
                if (extra != null)
                {
                    SceneFiller.Fill(main.gameObject.AddComponent(extra));
                }
            }
            return prefab;
        }

        private static Array MakeArray(Transform parent, string name, Type elementType, int length)
        {
            // Children are named after the field plus the index, such as "_slots0" and "_slots1".
            // Each element is built according to its kind.
            Array array = Array.CreateInstance(elementType, length);
            for (int i = 0; i < length; i++)
            {
                if (typeof(Component).IsAssignableFrom(elementType) || elementType == typeof(GameObject))
                {
                    array.SetValue(Pick(SceneFiller.CreateChild(parent, name + i, ComponentType(elementType)), elementType), i);
                }
                else if (!typeof(Object).IsAssignableFrom(elementType))
                {
                    // Plain data (the bracket's pairs of views): an object per element, its components' fields on children.
                    Transform holder = SceneFiller.CreateChild(parent, name + i, typeof(RectTransform)).transform;
                    object item = Activator.CreateInstance(elementType);
                    foreach (FieldInfo field in elementType.GetFields())
                    {
                        field.SetValue(item, Pick(SceneFiller.CreateChild(holder, field.Name, ComponentType(field.FieldType)), field.FieldType));
                    }
                    array.SetValue(item, i);
                }
                else
                {
                    // A Unity object that is not a component is created by its constructor and
                    // named like the children.
                    Object asset = (Object)Activator.CreateInstance(elementType);
                    asset.name = name + i;
                    array.SetValue(asset, i);
                }
            }
            return array;
        }

        // Fields that hold the same objects as another field (§7.2 D): the player views of the game screen.
        private object Linked(string key, Component owner)
        {
            // _playerRoots gets the objects of the opponent views only, without the current
            // player.
            if (key == "PlayersInitializer._playerRoots")
            {
                return ToArray(typeof(GameObject), PlayerViews(owner, false).Select(v => (object)v.gameObject));
            }
            // These two fields get the current player's view followed by the opponents, in an
            // array of the first view's type. They need PlayersInitializer already in _single, or
            // they stay unfilled here.
            if (key != "CrownController.Players" && key != "PlayoffGameController._players")
            {
                return null;
            }
            Component initializer;
            if (!_single.TryGetValue("PlayersInitializer", out initializer))
            {
                return null;
            }
            List<Component> views = PlayerViews(initializer, true);
            return ToArray(views[0].GetType(), views.Select(v => (object)v));
        }

        // The initializer's opponent views (made when not yet there), after its current player's view if asked.
        private List<Component> PlayerViews(Component initializer, bool withCurrent)
        {
            // Empty views are built here with the length from SceneTable.Lengths and written back
            // to the initializer, so later calls reuse the same views.
            FieldInfo viewsField = initializer.GetType().GetField("_playerViews", FieldFlags);
            Array views = (Array)viewsField.GetValue(initializer);
            if (views == null)
            {
                views = MakeArray(initializer.transform, "_playerViews", viewsField.FieldType.GetElementType(),
                    SceneTable.Lengths["PlayersInitializer._playerViews"]);
                viewsField.SetValue(initializer, views);
            }
            List<Component> result = views.Cast<Component>().ToList();
            if (withCurrent)
            {
                FieldInfo currentField = initializer.GetType().GetField("_currentPlayer", FieldFlags);
                Component current = (Component)currentField.GetValue(initializer);
                if (current == null)
                {
                    current = SceneFiller.CreateChild(initializer.transform, "_currentPlayer", currentField.FieldType);
                    currentField.SetValue(initializer, current);
                }
                result.Insert(0, current);
            }
            return result;
        }

        // One entry per power-up: its text parameters' manager, on the buy box of its button.
        private Array PackTexts(Type entryType)
        {
            // Entry i gets power-up value i of the enum. Its box is the first BuyBonusMessageBox
            // under the placed component named at index i, inactive children included. That
            // component must already be in _single.
            Array entries = Array.CreateInstance(entryType, SceneTable.PackTexts.Length);
            FieldInfo powerUp = entryType.GetField("PowerUp");
            Type boxType = _types.Find("BuyBonusMessageBox");
            for (int i = 0; i < entries.Length; i++)
            {
                object entry = Activator.CreateInstance(entryType);
                powerUp.SetValue(entry, Enum.ToObject(powerUp.FieldType, i));
                GameObject box = _single[SceneTable.PackTexts[i]].GetComponentsInChildren<Component>(true)
                    .First(boxType.IsInstanceOfType).gameObject;
                // A new params manager is added to the box for each entry.
                entryType.GetField("Managers").SetValue(entry, new[] { box.AddComponent<I2.Loc.LocalizationParamsManager>() });
                entries.SetValue(entry, i);
            }
            return entries;
        }

        private static Array ToArray(Type elementType, IEnumerable<object> items)
        {
            object[] list = items.ToArray();
            Array array = Array.CreateInstance(elementType, list.Length);
            Array.Copy(list, array, list.Length);
            return array;
        }

        private IEnumerable<Component> AllComponents()
        {
            // Includes the template holder and inactive children.
            return _roots.Concat(new[] { _prefabs }).SelectMany(r => r.GetComponentsInChildren<Component>(true));
        }

        private void SetValues()
        {
            foreach (Component component in AllComponents())
            {
                // Walks the class chain up to MonoBehaviour, matching each class's own declared
                // fields. A base-class field is therefore set through its base class's key, and
                // every instance, templates included, gets the value.
                for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (KeyValuePair<string, object> entry in SceneTable.Values)
                    {
                        if (entry.Key.StartsWith(type.Name + ".", StringComparison.Ordinal))
                        {
                            FieldInfo field = type.GetField(entry.Key.Substring(type.Name.Length + 1), FieldFlags | BindingFlags.DeclaredOnly);
                            if (field != null)
                            {
                                field.SetValue(component, entry.Value);
                            }
                        }
                    }
                }
            }
        }

        private void SetStartState()
        {
            foreach (Component component in AllComponents())
            {
                // Objects of Hidden fields are only recorded here, so they are hidden after the
                // load.
                foreach (FieldInfo field in component.GetType().GetFields(FieldFlags).Where(f => SceneTable.Hidden.Contains(f.DeclaringType.Name + "." + f.Name)))
                {
                    HiddenOnLoad.Add(ObjectOf(field.GetValue(component)));
                }
                if (GameTypes.IsA(component.GetType(), "MessageBoxBase"))
                {
                    // Message boxes are deactivated immediately, before the load runs.
                    component.gameObject.SetActive(false);
                }
                else if (component.GetType().Name == "ScreenManager")
                {
                    // Every component-valued field except the one named FirstScreen is recorded
                    // for hiding, so only the first screen stays visible.
                    foreach (FieldInfo field in component.GetType().GetFields(FieldFlags))
                    {
                        Component screen = field.GetValue(component) as Component;
                        if (screen != null && field.Name != SceneTable.FirstScreen)
                        {
                            HiddenOnLoad.Add(screen.gameObject);
                        }
                    }
                }
            }
        }
    }
}
