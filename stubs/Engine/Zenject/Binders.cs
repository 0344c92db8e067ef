// Stand-in for Zenject's fluent binder classes (library not available here): each call sets one part of a binding.
using UnityEngine;

namespace Zenject
{
    public class NonLazyBinder
    {
        internal NonLazyBinder(Binding binding)
        {
            Binding = binding;
        }

        internal Binding Binding { get; private set; }

        public void NonLazy()
        {
            Binding.NonLazy = true;
        }
    }

    public class ScopeNonLazyBinder : NonLazyBinder
    {
        internal ScopeNonLazyBinder(Binding binding)
            : base(binding)
        {
        }

        public NonLazyBinder AsSingle()
        {
            Binding.Scope = BindingScope.Single;
            return this;
        }

        public NonLazyBinder AsCached()
        {
            Binding.Scope = BindingScope.Cached;
            return this;
        }

        public NonLazyBinder AsTransient()
        {
            Binding.Scope = BindingScope.Transient;
            return this;
        }
    }

    public class IdScopeNonLazyBinder : ScopeNonLazyBinder
    {
        internal IdScopeNonLazyBinder(Binding binding)
            : base(binding)
        {
        }

        public ScopeNonLazyBinder WithId(object id)
        {
            Binding.Id = id;
            return this;
        }
    }

    public class TransformScopeNonLazyBinder : ScopeNonLazyBinder
    {
        internal TransformScopeNonLazyBinder(Binding binding)
            : base(binding)
        {
        }

        public ScopeNonLazyBinder UnderTransform(Transform parent)
        {
            Binding.Parent = parent;
            return this;
        }
    }

    public class FromBinder : ScopeNonLazyBinder
    {
        internal FromBinder(Binding binding)
            : base(binding)
        {
        }

        public ScopeNonLazyBinder FromNew()
        {
            Binding.Source = BindingSource.New;
            return this;
        }

        public ScopeNonLazyBinder FromResolve()
        {
            Binding.Source = BindingSource.Resolve;
            return this;
        }

        public TransformScopeNonLazyBinder FromNewComponentOnNewGameObject()
        {
            Binding.Source = BindingSource.NewComponentOnNewGameObject;
            return new TransformScopeNonLazyBinder(Binding);
        }

        public TransformScopeNonLazyBinder FromComponentInNewPrefab(UnityEngine.Object prefab)
        {
            Binding.Source = BindingSource.ComponentInNewPrefab;
            Binding.Prefab = prefab;
            return new TransformScopeNonLazyBinder(Binding);
        }
    }

    public class FromBinderGeneric<TContract> : FromBinder
    {
        internal FromBinderGeneric(Binding binding)
            : base(binding)
        {
        }

        public ScopeNonLazyBinder FromInstance(TContract instance)
        {
            Binding.Source = BindingSource.Instance;
            Binding.Instance = instance;
            Binding.Owner.QueueForInject(instance);
            return this;
        }
    }

    public class ConcreteBinderGeneric<TContract> : FromBinderGeneric<TContract>
    {
        internal ConcreteBinderGeneric(Binding binding)
            : base(binding)
        {
        }

        public FromBinderGeneric<TConcrete> To<TConcrete>()
            where TConcrete : TContract
        {
            Binding.ConcreteType = typeof(TConcrete);
            return new FromBinderGeneric<TConcrete>(Binding);
        }

        public FromBinderGeneric<TContract> ToSelf()
        {
            return this;
        }
    }

    public class ConcreteIdBinderGeneric<TContract> : ConcreteBinderGeneric<TContract>
    {
        internal ConcreteIdBinderGeneric(Binding binding)
            : base(binding)
        {
        }

        public ConcreteBinderGeneric<TContract> WithId(object id)
        {
            Binding.Id = id;
            return this;
        }
    }

    public class ConcreteIdBinderNonGeneric : FromBinder
    {
        internal ConcreteIdBinderNonGeneric(Binding binding)
            : base(binding)
        {
        }

        /// <summary>
        /// Unlike Zenject, whose non-generic To checks that the concrete type derives from every
        /// bound contract, this stub records any type without a check.
        /// </summary>
        public FromBinder To<TConcrete>()
        {
            Binding.ConcreteType = typeof(TConcrete);
            return this;
        }
    }
}
