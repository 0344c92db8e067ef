/*
 * Client exception that also records the HTTP response code of a failed web request.
 */
namespace Assets.Scripts.Errors.Exceptions
{
    public class GameWebRequestException : ClientException
    {
        public long ResponseCode { get; private set; }

        public GameWebRequestException(long responseCode, string subject, string message) :
            base(subject, message)
        {
            ResponseCode = responseCode;
        }
    }
}
