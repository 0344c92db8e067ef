// The bindings a scene's classes need that none of its installers makes, each as the game's own installer binds it
// (SceneSpec.Bindings): "IContract>Class" binds the contract to the class, "Class" binds the class's interfaces,
// "+Class" its interfaces and itself; one object per scene, a component on a new GameObject (as the code's installers
// bind their components).
using System;
using System.Reflection;
using Zenject;

namespace Host
{
    internal sealed class ImpliedInstaller : InstallerBase
    {
        private readonly GameTypes _types;
        private readonly string[] _bindings;

        public ImpliedInstaller(GameTypes types, string[] bindings)
        {
            _types = types;
            _bindings = bindings;
        }

        public override void InstallBindings()
        {
            foreach (string binding in _bindings)
            {
                string[] names = binding.Split('>');
                Type concrete = _types.Find(names[names.Length - 1].TrimStart('+'));
                string bindAll = binding.StartsWith("+") ? "BindInterfacesAndSelfTo" : "BindInterfacesTo";
                object binder = names.Length == 2
                    ? Generic(Generic(Container, "Bind", _types.Find(names[0])), "To", concrete)
                    : Generic(Container, bindAll, concrete);
                if (typeof(UnityEngine.Component).IsAssignableFrom(concrete))
                {
                    binder = binder.GetType().GetMethod("FromNewComponentOnNewGameObject").Invoke(binder, null);
                }
                binder.GetType().GetMethod("AsSingle").Invoke(binder, null);
            }
        }

        private static object Generic(object target, string name, Type argument)
        {
            foreach (MethodInfo method in target.GetType().GetMethods())
            {
                if (method.Name == name && method.IsGenericMethodDefinition && method.GetParameters().Length == 0)
                {
                    return method.MakeGenericMethod(argument).Invoke(target, null);
                }
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }
    }
}
