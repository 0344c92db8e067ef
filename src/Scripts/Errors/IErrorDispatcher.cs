/*
 * Exposes a single ErrorReceived event to listeners of reported errors.
 */
using System;

namespace Assets.Scripts.Errors
{
    public interface IErrorDispatcher
    {
        event EventHandler<ErrorReceivedArgs> ErrorReceived;
    }
}
