/*
 * Chat bubbles register themselves on injection and unregister on destroy.
 */
namespace Assets.Scripts.UI.Chat
{
    public interface IChatService
    {
        void Register(ChatBubbleController bubble);

        void UnRegister(ChatBubbleController bubble);

        void Send(string messageId);
    }
}
