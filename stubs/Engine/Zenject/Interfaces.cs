// Stand-in for Zenject's IInitializable and ITickable (library not available here): called by the context's kernel.
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }
}
