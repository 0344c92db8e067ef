// Stand-in for UnityEngine's CanvasGroup and Collider2D (engine not available here): components that hold their state.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Collider2D : Behaviour
    {
    }
}
