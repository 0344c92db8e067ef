// Stand-in for what the engine's scene loading gives a scene component (engine not available here): fills its empty
// serialized fields by one rule, the way a deserialized component with its designer-wired references would look.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace UnityEngine
{
    public static class SceneFiller
    {
        // How deep components and plain data are created inside each other; deeper empty fields stay null.
        public const int MaxDepth = 12;

        public const string ButtonLabelName = "Label";

        private const BindingFlags FieldFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Components whose code fetches another component of its own object with GetComponent, by class name.
        private static readonly Dictionary<string, Type> _engineCompanions = new Dictionary<string, Type>
        {
            { "IconTextButton", typeof(Button) },
            { "ImageFiller", typeof(Image) },
            { "TimerImage", typeof(Image) },
            { "ProgressBarCorrectImage", typeof(Image) },
            { "PriceIconView", typeof(Image) },
            { "GrayScaleEffect", typeof(Image) },
            { "TimerColor", typeof(TextMeshProUGUI) },
            { "DailyQuestCardAnimView", typeof(Animator) },
        };

        // The same for companions that are the game's own classes, found by name in the component's assembly.
        private static readonly Dictionary<string, string> _gameCompanions = new Dictionary<string, string>
        {
            { "SimpleTimerCountdownView", "SimpleTimerController" },
            { "SimpleTimerTickSfx", "SimpleTimerController" },
        };

        private static readonly Dictionary<Type, List<FieldInfo>> _fieldCache = new Dictionary<Type, List<FieldInfo>>();
        private static readonly ConditionalWeakTable<object, object> _filled = new ConditionalWeakTable<object, object>();

        // Gives the TextAsset for an empty TextAsset field, by the field's name (e.g. "_ru"); unset or null gives an empty one.
        public static Func<string, TextAsset> TextAssetSource;

        // Asked first for every empty field (owner, field); a non-null answer is used instead of the rule
        // (a component or ScriptableObject answered is filled in turn, unless it was filled before).
        public static Func<object, FieldInfo, object> FieldSource;

        // Fills the component and the other components on its GameObject (each object once), adding the companions
        // its code fetches. Objects created meanwhile get Awake/OnEnable at the end, unless a scene load is under way.
        public static void Fill(Component component)
        {
            EngineRuntime.Suspend();
            try
            {
                FillComponent(component, 0);
                FillAll(component.gameObject, 0);
            }
            finally
            {
                EngineRuntime.Resume();
            }
            EngineRuntime.RefreshTree(component.gameObject);
        }

        // Fills a ScriptableObject's empty serialized fields (assets and plain data only).
        public static void Fill(ScriptableObject asset)
        {
            FillAsset(asset, 0);
        }

        // Creates a child GameObject (with a RectTransform) carrying a component of the given type, with its companions,
        // all filled: what the rule does for a component field, for the host's own table.
        public static Component CreateChild(Transform parent, string name, Type componentType)
        {
            EngineRuntime.Suspend();
            Component component;
            try
            {
                component = CreateComponentChild(parent, name, componentType, 0);
            }
            finally
            {
                EngineRuntime.Resume();
            }
            EngineRuntime.RefreshTree(component.gameObject);
            return component;
        }

        private static Component CreateComponentChild(Transform parent, string name, Type componentType, int depth)
        {
            GameObject child = NewChild(parent, name);
            Component component = child.AddComponent(componentType);
            FillComponent(component, depth);
            FillAll(child, depth);
            return component;
        }

        private static GameObject NewChild(Transform parent, string name)
        {
            GameObject child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParentSilently(parent);
            return child;
        }

        private static void FillAll(GameObject gameObject, int depth)
        {
            foreach (Component component in gameObject.Components.ToArray())
            {
                FillComponent(component, depth);
            }
        }

        private static bool MarkFilled(object target)
        {
            object unused;
            if (_filled.TryGetValue(target, out unused))
            {
                return false;
            }
            _filled.Add(target, null);
            return true;
        }

        private static void FillComponent(Component component, int depth)
        {
            if (component is Transform || !MarkFilled(component))
            {
                return;
            }
            FillFields(component, component.gameObject, "", depth);
            AddCompanions(component, depth);
        }

        private static void FillAsset(ScriptableObject asset, int depth)
        {
            if (MarkFilled(asset))
            {
                FillFields(asset, null, "", depth);
            }
        }

        private static void AddCompanions(Component component, int depth)
        {
            GameObject gameObject = component.gameObject;
            if (component is Button)
            {
                if (gameObject.GetComponent<Image>() == null)
                {
                    gameObject.AddComponent<Image>();
                }
                if (gameObject.GetComponentInChildren<TextMeshProUGUI>(true) == null)
                {
                    NewChild(gameObject.transform, ButtonLabelName).AddComponent<TextMeshProUGUI>();
                }
            }
            for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                Type companion;
                string companionName;
                if (!_engineCompanions.TryGetValue(type.Name, out companion) && _gameCompanions.TryGetValue(type.Name, out companionName))
                {
                    companion = FindType(type.Assembly, companionName);
                }
                if (companion != null && gameObject.GetComponent(companion) == null)
                {
                    FillComponent(gameObject.AddComponent(companion), depth);
                }
            }
        }

        private static Type FindType(Assembly assembly, string name)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.Name == name && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    return type;
                }
            }
            return null;
        }

        // Fills the empty serialized fields of a component, asset or plain-data object; owner is the GameObject
        // that new child objects go under (null for assets), prefix the names of enclosing plain-data fields.
        private static void FillFields(object target, GameObject owner, string prefix, int depth)
        {
            foreach (FieldInfo field in GetSerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                string name = prefix + field.Name;
                if (value != null)
                {
                    if (IsPlainData(value.GetType()) && depth < MaxDepth && (value.GetType().IsValueType || MarkFilled(value)))
                    {
                        FillFields(value, owner, name + ".", depth + 1);
                        if (value.GetType().IsValueType)
                        {
                            field.SetValue(target, value);
                        }
                    }
                    continue;
                }
                object created = FieldSource == null ? null : FieldSource(target, field);
                if (created != null)
                {
                    if (created is Component component)
                    {
                        FillAll(component.gameObject, depth + 1);
                    }
                    else if (created is ScriptableObject asset)
                    {
                        FillAsset(asset, depth + 1);
                    }
                }
                else
                {
                    created = Create(type, name, owner, depth);
                }
                if (created != null)
                {
                    field.SetValue(target, created);
                }
            }
        }

        private static object Create(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (type.IsAbstract || type.IsInterface || depth >= MaxDepth)
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return CreateObject(type, name, owner, depth);
            }
            if (IsPlainData(type))
            {
                object instance = NewInstance(type);
                MarkFilled(instance);
                FillFields(instance, owner, name + ".", depth + 1);
                return instance;
            }
            return null;
        }

        private static Object CreateObject(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(ScriptableObject))
            {
                return null;
            }
            if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform))
            {
                if ((object)owner == null)
                {
                    return null;
                }
                GameObject child = NewChild(owner.transform, name);
                return type == typeof(GameObject) ? (Object)child : child.transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if ((object)owner == null)
                {
                    return null;
                }
                return FindOnAncestor(owner, type) ?? CreateComponentChild(owner.transform, name, type, depth + 1);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject asset = ScriptableObject.CreateInstance(type);
                asset.name = name;
                FillAsset(asset, depth + 1);
                return asset;
            }
            Object placeholder;
            if (type == typeof(TextAsset))
            {
                placeholder = (TextAssetSource == null ? null : TextAssetSource(name)) ?? new TextAsset("");
            }
            else if (type == typeof(Material))
            {
                placeholder = new Material((Shader)null);
            }
            else if (type.GetConstructor(Type.EmptyTypes) != null)
            {
                placeholder = (Object)Activator.CreateInstance(type);
            }
            else
            {
                return null;
            }
            if (placeholder.name == "")
            {
                placeholder.name = name;
            }
            return placeholder;
        }

        // A field typed with one of the game's components that an enclosing object already carries points at that
        // object (a back reference, as a designer wires it), which also ends reference cycles.
        private static Component FindOnAncestor(GameObject owner, Type type)
        {
            if (type.Assembly == typeof(SceneFiller).Assembly)
            {
                return null;
            }
            for (Transform current = owner.transform.parent; (object)current != null; current = current.parent)
            {
                Component found = current.gameObject.GetComponent(type);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static List<FieldInfo> GetSerializedFields(Type type)
        {
            List<FieldInfo> fields;
            if (_fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            for (Type current = type; current != null && current != typeof(Object) && current != typeof(object); current = current.BaseType)
            {
                foreach (FieldInfo field in current.GetFields(FieldFlags))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                        && !field.IsInitOnly && !field.IsLiteral
                        && !field.IsDefined(typeof(NonSerializedAttribute), false)
                        && !field.IsDefined(typeof(InjectAttribute), false)
                        && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            _fieldCache[type] = fields;
            return fields;
        }

        // A class or struct the engine serializes by value: marked [Serializable] itself and not a framework type.
        private static bool IsPlainData(Type type)
        {
            string ns = type.Namespace ?? "";
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsPrimitive && !type.IsEnum
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && !ns.StartsWith("System", StringComparison.Ordinal);
        }

        private static object NewInstance(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
