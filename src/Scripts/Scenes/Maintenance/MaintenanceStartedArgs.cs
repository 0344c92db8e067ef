/*
 * Event payload for maintenance start, carrying whether the client is also too old so views can
 * defer to the update dialog.
 */
using System;

namespace Assets.Scripts.Scenes.Maintenance
{
    public class MaintenanceStartedArgs : EventArgs
    {
        public bool IsClientDeprecated { get; private set; }

        public MaintenanceStartedArgs(bool isClientDeprecated)
        {
            IsClientDeprecated = isClientDeprecated;
        }
    }
}
