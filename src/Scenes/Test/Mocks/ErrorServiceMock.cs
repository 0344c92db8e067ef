/*
 * Accepts error reports and ignores them, including any restart request.
 */
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;

namespace Assets.Scenes.Test.Mocks
{
    public class ErrorServiceMock : IErrorService
    {
        public void RegisterError(ClientException error, bool isRestartNeeded)
        {
        }
    }
}
