/*
 * Internal contract for passing one LogMessage to a logging service.
 */
namespace Assets.Scripts.Logger
{
    interface ILogService
    {
        void Log(LogMessage logMessage);
    }
}
