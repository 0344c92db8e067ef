/*
 * Single call that prompts the user for push notifications.
 */
namespace Assets.Scripts.Services.PushNotifications
{
    public interface IPushNotificationsService
    {
        void PromptForPushNotifications();
    }
}
