namespace Assets.Scripts.UI.Chat
{
    public interface IChatService
    {
    }
}
