/*
 * Time increase power-up: an activation call, events for the request and the increase, and one for
 * whether adding time is allowed.
 */
using System;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public interface ITimeIncreaseEventHandler
    {
        event EventHandler TimeIncreaseRequested;

        event EventHandler<TimeIncreasedArgs> TimeIncreased;

        event EventHandler<TimeAddingAllowedChangedArgs> TimeAddingAllowedChanged;

        void ActivateIncreaseTime();
    }
}
