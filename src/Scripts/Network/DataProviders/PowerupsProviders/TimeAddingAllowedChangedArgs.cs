/*
 * Event arguments that tell listeners whether adding time is allowed right now.
 * AddTimeDataProvider raises them when that state is reported or changes.
 */
using System;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public class TimeAddingAllowedChangedArgs : EventArgs
    {
        public bool IsAllowed { get; private set; }

        public TimeAddingAllowedChangedArgs(bool isAllowed)
        {
            IsAllowed = isAllowed;
        }
    }
}
