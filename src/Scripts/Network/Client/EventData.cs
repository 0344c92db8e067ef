/*
 * Immutable pair of an event code and its untyped payload.
 */
namespace Assets.Scripts.Network.Client
{
    public class EventData
    {
        public EventData(EventCode @event, object data)
        {
            Event = @event;
            Data = data;
        }

        public EventCode Event { get; private set; }
        public object Data { get; private set; }

        /// <summary>
        /// Returns null rather than throwing when Data is null or is not a T.
        /// </summary>
        public T GetData<T>() where T : class, new()
        {
            return Data as T;
        }
    }
}
