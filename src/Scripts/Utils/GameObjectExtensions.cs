/*
 * Finds a component on a GameObject by interface or class type, throwing instead of returning null
 * when nothing matches.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Utils
{
    public static class GameObjectExtensions
    {
        public static T Resolve<T>(this GameObject componentKeeper) where T : class
        {
            // Only MonoBehaviour components are searched, and the first match in component order
            // is returned.
            var component = componentKeeper.GetComponents<MonoBehaviour>().FirstOrDefault(c => c is T) as T;
            if (component == null)
            {
                throw new ArgumentException(string.Format("Type not fond in Event holder: {0}", typeof(T).Name));
            }

            return component;
        }
    }
}
