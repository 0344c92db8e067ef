/*
 * Immutable snapshot of one maintenance check: whether maintenance is in progress, whether it is
 * coming, and whether the client is deprecated. The service builds one per check, and
 * MaintenanceMonitor caches the latest one to answer its flag properties.
 */
using System;

namespace Assets.Scripts.Scenes.Maintenance
{
    public class MaintenanceStateReceivedArgs : EventArgs
    {
        public bool IsMaintenaceInProgress { get; private set; }
        public bool IsMaintenaceComming { get; private set; }
        public bool IsClientIsDeprecated { get; private set; }

        public MaintenanceStateReceivedArgs(bool isMaintenaceInProgress, bool isMaintenaceComming, bool isClientIsDeprecated)
        {
            IsMaintenaceInProgress = isMaintenaceInProgress;
            IsMaintenaceComming = isMaintenaceComming;
            IsClientIsDeprecated = isClientIsDeprecated;
        }
    }
}
