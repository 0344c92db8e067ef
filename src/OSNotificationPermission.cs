/// <summary>
/// Notification permission states: NotDetermined is the zero default, then Denied or Authorized.
/// </summary>
public enum OSNotificationPermission
{
    NotDetermined,
    Denied,
    Authorized
}
