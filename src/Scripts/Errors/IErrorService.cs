/*
 * Takes a ClientException plus a flag telling whether the app needs a restart.
 */
using Assets.Scripts.Errors.Exceptions;

namespace Assets.Scripts.Errors
{
    public interface IErrorService
    {
        void RegisterError(ClientException error, bool isRestartNeeded);
    }
}
