// Stand-in for Zenject's Factory<T> (library not available here): Create builds an injected object as BindFactory says.
namespace Zenject
{
    internal interface IFactorySetup
    {
        void Setup(DiContainer container, Binding product);
    }

    public abstract class Factory<TValue> : IFactorySetup
    {
        private DiContainer _container;
        private Binding _product;

        public virtual TValue Create()
        {
            return (TValue)_container.GetInstance(_product, typeof(TValue));
        }

        void IFactorySetup.Setup(DiContainer container, Binding product)
        {
            _container = container;
            _product = product;
        }
    }
}
