/*
 * Test double for the time-increase handler that declares the interface's three events. Of those
 * events, only TimeIncreased has a raising helper here, and that helper calls subscribers only
 * when some are attached.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using System;

namespace Assets.Scenes.Test.Mocks.BonusProviders
{
    public class TimeIncreaseEventHandlerMock : ITimeIncreaseEventHandler
    {
        public event EventHandler TimeIncreaseRequested;
        public event EventHandler<TimeIncreasedArgs> TimeIncreased;
        public event EventHandler<TimeAddingAllowedChangedArgs> TimeAddingAllowedChanged;

        public void ActivateIncreaseTime()
        {
        }

        protected virtual void OnTimeIncreased(TimeIncreasedArgs e)
        {
            TimeIncreased?.Invoke(this, e);
        }
    }
}
