/*
 * Google login outcome: Success = 0 or Failed = 1.
 */
namespace Assets.Scripts.Scenes.Start
{
    public enum GoogleLoginResult
    {
        Success,
        Failed
    }
}
