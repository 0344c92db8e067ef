// Stand-in for UnityEngine.EventSystems' event data classes (engine not available here): plain carriers for pointer events.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }
}
