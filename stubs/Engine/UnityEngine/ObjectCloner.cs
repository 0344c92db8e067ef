// Stand-in for the engine's Instantiate copying (engine not available here): clones a GameObject tree with its components' fields,
// pointing references inside the copied tree at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        private const BindingFlags FieldFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, FieldInfo[]> _fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject sourceRoot = original as GameObject;
            if ((object)sourceRoot == null && original is Component component)
            {
                sourceRoot = component.gameObject;
            }
            if ((object)sourceRoot == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, original.GetType(), typeof(Object), map);
                copy.name = original.name + "(Clone)";
                copy.hideFlags = original.hideFlags;
                return copy;
            }
            EngineRuntime.Suspend();
            GameObject rootCopy;
            try
            {
                rootCopy = CopyTree(sourceRoot, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component source && !(pair.Key is Transform))
                    {
                        CopyComponent(source, (Component)pair.Value, map);
                    }
                }
                rootCopy.name = sourceRoot.name + "(Clone)";
                rootCopy.transform.SetParentSilently(parent);
                if (worldPositionStays || (object)parent == null)
                {
                    rootCopy.transform.position = sourceRoot.transform.position;
                }
            }
            finally
            {
                EngineRuntime.Resume();
            }
            EngineRuntime.RefreshTree(rootCopy);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copy.SetActiveSilently(source.activeSelf);
            copy.hideFlags = source.hideFlags;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyPlacement(source.transform);
            CopyFields(source.transform, copy.transform, source.transform.GetType(), typeof(Transform), map);
            foreach (Component component in source.Components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component componentCopy = (Component)CreateInstance(component.GetType());
                copy.AttachComponent(componentCopy);
                map[component] = componentCopy;
            }
            foreach (Transform child in source.transform.Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParentSilently(copy.transform);
            }
            return copy;
        }

        private static void CopyComponent(Component source, Component copy, Dictionary<object, object> map)
        {
            copy.hideFlags = source.hideFlags;
            if (source is Behaviour behaviour)
            {
                ((Behaviour)copy).SetEnabledSilently(behaviour.enabled);
            }
            Type stop = source is MonoBehaviour ? typeof(MonoBehaviour) : source is Behaviour ? typeof(Behaviour) : typeof(Component);
            CopyFields(source, copy, source.GetType(), stop, map);
        }

        // Copies the instance fields declared from type down to (not including) stopType; delegate and [NonSerialized]
        // fields keep the copy's own constructor values.
        private static void CopyFields(object source, object copy, Type type, Type stopType, Dictionary<object, object> map)
        {
            for (Type current = type; current != null && current != stopType && current != typeof(object); current = current.BaseType)
            {
                foreach (FieldInfo field in GetFields(current))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(source), map));
                }
            }
        }

        private static FieldInfo[] GetFields(Type type)
        {
            FieldInfo[] fields;
            if (!_fieldCache.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                foreach (FieldInfo field in type.GetFields(FieldFlags))
                {
                    // Unlike Unity, which copies only serialized fields on Instantiate, every
                    // declared instance field passes here, including private ones without
                    // [SerializeField] and readonly ones, so the clone takes the original's values
                    // where Unity leaves its initializers.
                    if (!HoldsDelegates(field.FieldType) && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsLiteral)
                    {
                        list.Add(field);
                    }
                }
                fields = list.ToArray();
                _fieldCache[type] = fields;
            }
            return fields;
        }

        // Delegates (and arrays or lists of them) are listeners added at run time, which the engine does not copy.
        private static bool HoldsDelegates(Type type)
        {
            if (type.IsArray)
            {
                return HoldsDelegates(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return HoldsDelegates(type.GetGenericArguments()[0]);
            }
            return typeof(Delegate).IsAssignableFrom(type);
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            object mapped;
            // Through the map, two fields that share one plain-data instance share one copy,
            // whereas Unity's serializer gives each field its own copy.
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            Type type = value.GetType();
            if (value is Object || value is string || type.IsPrimitive || type.IsEnum || value is Delegate)
            {
                return value;
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array array = (Array)value;
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = arrayCopy;
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                map[value] = listCopy;
                foreach (object item in (IList)value)
                {
                    listCopy.Add(CopyValue(item, map));
                }
                return listCopy;
            }
            // Structs skip this branch and are returned as they are, so a reference inside a
            // [Serializable] struct to an object of the copied tree still points at the original,
            // where Unity repoints it at the copy.
            if (!type.IsValueType && IsSerializableData(type))
            {
                object copy = CreateInstance(type);
                map[value] = copy;
                CopyFields(value, copy, type, typeof(object), map);
                return copy;
            }
            // Types Unity does not serialize, such as Dictionary or a class without
            // [Serializable], end up here, and the clone shares the original's instance, where
            // Unity leaves the clone its own initializer value.
            return value;
        }

        // A class the engine would serialize by value: marked [Serializable] (itself or a base) and not a framework type.
        private static bool IsSerializableData(Type type)
        {
            for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                string ns = current.Namespace ?? "";
                if (current.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System", StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        private static object CreateInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
