// Stand-in for Zenject's DiContainer (library not available here): a small working dependency-injection container.

// Bindings are kept per contract; resolving looks in this container first, then in its parent. Objects are built by
// constructor (the [Inject] one, else the one with most parameters), then their [Inject] fields, properties and
// methods are filled (base class first, private and inherited members too). AsSingle keeps one object per concrete
// type in the container, AsCached one per binding, and no scope makes a new object each time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public class ZenjectException : Exception
    {
        public ZenjectException(string message)
            : base(message)
        {
        }
    }

    internal enum BindingSource
    {
        New,
        Instance,
        Resolve,
        NewComponentOnNewGameObject,
        ComponentInNewPrefab,
        Factory
    }

    internal enum BindingScope
    {
        Transient,
        Single,
        Cached
    }

    internal sealed class Binding
    {
        public Binding(DiContainer owner, Type[] contracts)
        {
            Owner = owner;
            Contracts = contracts;
        }

        public DiContainer Owner { get; private set; }
        public Type[] Contracts { get; private set; }
        public object Id { get; set; }
        public Type ConcreteType { get; set; }
        public BindingSource Source { get; set; }
        public BindingScope Scope { get; set; }
        public object Instance { get; set; }
        public UnityEngine.Object Prefab { get; set; }
        public Transform Parent { get; set; }
        public bool NonLazy { get; set; }
        public Binding Product { get; set; }
        public bool HasCached { get; set; }
        public object Cached { get; set; }
    }

    public class DiContainer
    {
        private const BindingFlags MemberFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // What is being built right now, outermost first; only used to explain a failed resolve.
        private static readonly List<Type> _buildChain = new List<Type>();

        private readonly DiContainer _parent;
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, List<Binding>> _byContract = new Dictionary<Type, List<Binding>>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly HashSet<Type> _constructing = new HashSet<Type>();
        private readonly List<object> _injectQueue = new List<object>();
        private readonly HashSet<object> _injected = new HashSet<object>(ReferenceEqualityComparer.Instance);

        public DiContainer(DiContainer parent = null)
        {
            _parent = parent;
        }

        /// <summary>Where new GameObjects and prefab clones go when no parent is given (null: the scene root).</summary>
        public Transform DefaultParent { get; set; }

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            return new ConcreteIdBinderGeneric<TContract>(AddBinding(typeof(TContract)));
        }

        public ConcreteIdBinderNonGeneric Bind(params Type[] contracts)
        {
            return new ConcreteIdBinderNonGeneric(AddBinding(contracts));
        }

        public FromBinder BindInterfacesTo<T>()
        {
            Binding binding = AddBinding(typeof(T).GetInterfaces());
            binding.ConcreteType = typeof(T);
            return new FromBinder(binding);
        }

        public FromBinder BindInterfacesAndSelfTo<T>()
        {
            Binding binding = AddBinding(typeof(T).GetInterfaces().Concat(new[] { typeof(T) }).ToArray());
            binding.ConcreteType = typeof(T);
            return new FromBinder(binding);
        }

        public IdScopeNonLazyBinder BindInstance<TContract>(TContract instance)
        {
            Binding binding = AddBinding(typeof(TContract));
            binding.Source = BindingSource.Instance;
            binding.Instance = instance;
            QueueForInject(instance);
            return new IdScopeNonLazyBinder(binding);
        }

        /// <summary>Binds TFactory (one per binding); its Create builds a TContract as the returned binder says.</summary>
        public FromBinderGeneric<TContract> BindFactory<TContract, TFactory>()
            where TFactory : Factory<TContract>
        {
            Binding product = new Binding(this, new[] { typeof(TContract) });
            Binding factory = AddBinding(typeof(TFactory));
            factory.Source = BindingSource.Factory;
            factory.Scope = BindingScope.Cached;
            factory.Product = product;
            return new FromBinderGeneric<TContract>(product);
        }

        /// <summary>Injects the object when installing completes, or earlier if something resolves it first.</summary>
        public void QueueForInject(object instance)
        {
            if (instance != null)
            {
                _injectQueue.Add(instance);
            }
        }

        public void Inject(object instance)
        {
            _injected.Add(instance);
            InjectMembers(instance);
        }

        /// <summary>Injects every MonoBehaviour on the GameObject and below it, children before parents.</summary>
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in CollectMonoBehaviours(gameObject))
            {
                Inject(behaviour);
            }
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            return ResolveDependency(type, null, false);
        }

        public T ResolveId<T>(object id)
        {
            return (T)ResolveDependency(typeof(T), id, false);
        }

        /// <summary>Like Resolve, but null when nothing is bound.</summary>
        public T TryResolve<T>()
            where T : class
        {
            return (T)ResolveDependency(typeof(T), null, true);
        }

        /// <summary>Builds a new T (not bound) and injects it.</summary>
        public T Instantiate<T>()
        {
            object instance = Construct(typeof(T));
            Inject(instance);
            return (T)instance;
        }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab)
        {
            return InstantiatePrefab(prefab, null);
        }

        /// <summary>
        /// Clones the prefab under a temporary inactive holder, injects all the clone's MonoBehaviours, then moves
        /// the clone under parent (or DefaultParent), so its Awake and OnEnable run after injection.
        /// </summary>
        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parent)
        {
            GameObject source = prefab is GameObject gameObject ? gameObject : ((Component)prefab).gameObject;
            GameObject holder = new GameObject("ZenjectTempHolder");
            holder.SetActive(false);
            GameObject clone = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)source, holder.transform);
            InjectGameObject(clone);
            clone.transform.SetParent(parent != null ? parent : DefaultParent, false);
            UnityEngine.Object.Destroy(holder);
            return clone;
        }

        internal static List<MonoBehaviour> CollectMonoBehaviours(GameObject root)
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            AddMonoBehaviours(root.transform, result);
            return result;
        }

        internal void FlushInjectQueue()
        {
            while (_injectQueue.Count > 0)
            {
                object[] pending = _injectQueue.ToArray();
                _injectQueue.Clear();
                foreach (object instance in pending)
                {
                    EnsureInjected(instance);
                }
            }
        }

        internal void ResolveNonLazy()
        {
            foreach (Binding binding in _bindings.ToArray())
            {
                if (binding.NonLazy && binding.Contracts.Length > 0)
                {
                    GetInstance(binding, binding.Contracts[0]);
                }
            }
        }

        /// <summary>The objects of every binding of T (without id) in this container only.</summary>
        internal List<T> ResolveAllLocal<T>()
        {
            List<T> result = new List<T>();
            foreach (Binding binding in FindLocal(typeof(T), null))
            {
                result.Add((T)GetInstance(binding, typeof(T)));
            }
            return result;
        }

        internal object GetInstance(Binding binding, Type contract)
        {
            return binding.Owner.Produce(binding, contract);
        }

        private static void AddMonoBehaviours(Transform transform, List<MonoBehaviour> result)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                AddMonoBehaviours(transform.GetChild(i), result);
            }
            result.AddRange(transform.gameObject.GetComponents<MonoBehaviour>());
        }

        private static Component FindComponent(Transform transform, Type type)
        {
            Component component = transform.gameObject.GetComponent(type);
            for (int i = 0; component == null && i < transform.childCount; i++)
            {
                component = FindComponent(transform.GetChild(i), type);
            }
            return component;
        }

        private Binding AddBinding(params Type[] contracts)
        {
            Binding binding = new Binding(this, contracts);
            _bindings.Add(binding);
            foreach (Type contract in contracts)
            {
                if (!_byContract.TryGetValue(contract, out List<Binding> list))
                {
                    list = new List<Binding>();
                    _byContract[contract] = list;
                }
                list.Add(binding);
            }
            return binding;
        }

        private List<Binding> FindLocal(Type contract, object id)
        {
            if (!_byContract.TryGetValue(contract, out List<Binding> list))
            {
                return new List<Binding>();
            }
            return list.Where(b => Equals(b.Id, id)).ToList();
        }

        private object ResolveDependency(Type type, object id, bool optional)
        {
            if (type == typeof(DiContainer) && id == null)
            {
                return this;
            }
            for (DiContainer container = this; container != null; container = container._parent)
            {
                List<Binding> matches = container.FindLocal(type, id);
                if (matches.Count > 1)
                {
                    throw new ZenjectException("Found " + matches.Count + " bindings for " + Describe(type, id)
                        + " where one was expected" + DescribeChain());
                }
                if (matches.Count == 1)
                {
                    return GetInstance(matches[0], type);
                }
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return ResolveList(type.GetGenericArguments()[0], id);
            }
            if (optional)
            {
                return null;
            }
            throw new ZenjectException("Unable to resolve " + Describe(type, id) + DescribeChain());
        }

        private object ResolveList(Type elementType, object id)
        {
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            for (DiContainer container = this; container != null; container = container._parent)
            {
                foreach (Binding binding in container.FindLocal(elementType, id))
                {
                    list.Add(GetInstance(binding, elementType));
                }
            }
            return list;
        }

        private object Produce(Binding binding, Type contract)
        {
            Type concrete = binding.ConcreteType ?? contract;
            if (binding.Source == BindingSource.Instance)
            {
                EnsureInjected(binding.Instance);
                return binding.Instance;
            }
            if (binding.Source == BindingSource.Resolve)
            {
                return ResolveDependency(concrete, null, false);
            }
            if (binding.Scope == BindingScope.Single && _singletons.TryGetValue(concrete, out object single))
            {
                return single;
            }
            if (binding.Scope == BindingScope.Cached && binding.HasCached)
            {
                return binding.Cached;
            }

            _buildChain.Add(concrete);
            try
            {
                return Create(binding, concrete);
            }
            finally
            {
                _buildChain.RemoveAt(_buildChain.Count - 1);
            }
        }

        private object Create(Binding binding, Type concrete)
        {
            object result;
            switch (binding.Source)
            {
                case BindingSource.NewComponentOnNewGameObject:
                {
                    GameObject gameObject = new GameObject(concrete.Name);
                    gameObject.SetActive(false);
                    gameObject.transform.SetParent(binding.Parent != null ? binding.Parent : DefaultParent, false);
                    result = gameObject.AddComponent(concrete);
                    Remember(binding, concrete, result);
                    Inject(result);
                    gameObject.SetActive(true);
                    return result;
                }
                case BindingSource.ComponentInNewPrefab:
                {
                    GameObject clone = InstantiatePrefab(binding.Prefab, binding.Parent);
                    result = FindComponent(clone.transform, concrete);
                    if (result == null)
                    {
                        throw new ZenjectException("Prefab " + clone.name + " has no " + concrete.Name + DescribeChain());
                    }
                    Remember(binding, concrete, result);
                    return result;
                }
                case BindingSource.Factory:
                {
                    result = Construct(concrete);
                    ((IFactorySetup)result).Setup(this, binding.Product);
                    Remember(binding, concrete, result);
                    Inject(result);
                    return result;
                }
                default:
                {
                    result = Construct(concrete);
                    Remember(binding, concrete, result);
                    Inject(result);
                    return result;
                }
            }
        }

        private void Remember(Binding binding, Type concrete, object instance)
        {
            if (binding.Scope == BindingScope.Single)
            {
                _singletons[concrete] = instance;
            }
            else if (binding.Scope == BindingScope.Cached)
            {
                binding.Cached = instance;
                binding.HasCached = true;
            }
        }

        private object Construct(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ZenjectException("Cannot create " + type.Name + ": it is abstract" + DescribeChain());
            }
            if (!_constructing.Add(type))
            {
                throw new ZenjectException("Circular constructor dependency on " + type.Name + DescribeChain());
            }
            try
            {
                ConstructorInfo constructor = ChooseConstructor(type);
                if (constructor == null)
                {
                    return Activator.CreateInstance(type);
                }
                object[] args = ResolveParameters(constructor.GetParameters());
                return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            finally
            {
                _constructing.Remove(type);
            }
        }

        private static ConstructorInfo ChooseConstructor(Type type)
        {
            ConstructorInfo[] all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo marked = all.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false));
            if (marked != null)
            {
                return marked;
            }
            ConstructorInfo[] pool = all.Where(c => c.IsPublic).ToArray();
            if (pool.Length == 0)
            {
                pool = all;
            }
            // With several public constructors and none marked [Inject], this stub takes the one
            // with the most parameters, whereas Zenject takes the one with the fewest.
            return pool.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
        }

        private object[] ResolveParameters(ParameterInfo[] parameters)
        {
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                InjectAttribute attribute = parameters[i].GetCustomAttribute<InjectAttribute>();
                args[i] = ResolveDependency(parameters[i].ParameterType, attribute != null ? attribute.Id : null, false);
            }
            return args;
        }

        private void EnsureInjected(object instance)
        {
            if (instance != null && !_injected.Contains(instance))
            {
                Inject(instance);
            }
        }

        private void InjectMembers(object instance)
        {
            List<Type> hierarchy = new List<Type>();
            for (Type type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                hierarchy.Insert(0, type);
            }

            bool tracked = _buildChain.Count == 0 || _buildChain[_buildChain.Count - 1] != instance.GetType();
            if (tracked)
            {
                _buildChain.Add(instance.GetType());
            }
            try
            {
                foreach (Type type in hierarchy)
                {
                    foreach (FieldInfo field in type.GetFields(MemberFlags))
                    {
                        InjectAttribute attribute = field.GetCustomAttribute<InjectAttribute>();
                        if (attribute != null)
                        {
                            field.SetValue(instance, ResolveDependency(field.FieldType, attribute.Id, false));
                        }
                    }
                    foreach (PropertyInfo property in type.GetProperties(MemberFlags))
                    {
                        InjectAttribute attribute = property.GetCustomAttribute<InjectAttribute>();
                        if (attribute != null)
                        {
                            property.SetValue(instance, ResolveDependency(property.PropertyType, attribute.Id, false));
                        }
                    }
                }
                foreach (Type type in hierarchy)
                {
                    foreach (MethodInfo method in type.GetMethods(MemberFlags))
                    {
                        if (method.IsDefined(typeof(InjectAttribute), false))
                        {
                            object[] args = ResolveParameters(method.GetParameters());
                            method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, args, null);
                        }
                    }
                }
            }
            finally
            {
                if (tracked)
                {
                    _buildChain.RemoveAt(_buildChain.Count - 1);
                }
            }
        }

        private static string Describe(Type type, object id)
        {
            return id == null ? type.Name : type.Name + " (Id " + id + ")";
        }

        private static string DescribeChain()
        {
            if (_buildChain.Count == 0)
            {
                return "";
            }
            return ", while building " + string.Join(" <- ", _buildChain.AsEnumerable().Reverse().Select(t => t.Name));
        }
    }
}
