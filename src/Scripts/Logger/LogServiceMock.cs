/*
 * Log service whose Log does nothing, so every message is discarded.
 */
namespace Assets.Scripts.Logger
{
    public class LogServiceMock : ILogService
    {
        public void Log(LogMessage logMessage)
        {
        }
    }
}
