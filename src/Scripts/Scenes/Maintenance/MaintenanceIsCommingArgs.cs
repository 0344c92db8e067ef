/*
 * Immutable event payload for an upcoming maintenance window: the time left until it starts, the
 * start time as the server reports it, and whether the running client is already too old.
 */
using System;

namespace Assets.Scripts.Scenes.Maintenance
{
    public class MaintenanceIsCommingArgs : EventArgs
    {
        public TimeSpan RemainingTime { get; private set; }
        public DateTime StartServerTime { get; private set; }
        public bool IsClientDeprecated { get; private set; }

        public MaintenanceIsCommingArgs(TimeSpan remainingTime, DateTime startServerTime, bool isClientDeprecated)
        {
            RemainingTime = remainingTime;
            StartServerTime = startServerTime;
            IsClientDeprecated = isClientDeprecated;
        }
    }
}
