// The game's classes by name, looked up in the Game assembly, so the host runs whatever part of src is compiled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    internal sealed class GameTypes
    {
        private readonly Dictionary<string, Type> _byName = new Dictionary<string, Type>();

        public GameTypes()
        {
            Assembly assembly = Assembly.Load("Game");
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            // Components win a clash of short names.
            foreach (Type type in types.OrderBy(t => typeof(Component).IsAssignableFrom(t)))
            {
                _byName[type.Name] = type;
                _byName[type.FullName] = type;
            }
        }

        // A game class by name, else an engine class of UnityEngine (e.g. Collider2D).
        public Type Find(string name)
        {
            Type type;
            return _byName.TryGetValue(name, out type) ? type : typeof(GameObject).Assembly.GetType("UnityEngine." + name);
        }

        public static bool IsA(Type type, string className)
        {
            for (; type != null; type = type.BaseType)
            {
                if (type.Name == className)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
