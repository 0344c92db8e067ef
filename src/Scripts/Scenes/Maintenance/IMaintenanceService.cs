/*
 * Requests maintenance state and announces upcoming maintenance. Events cover the state, the
 * upcoming notice, start, stop and a deprecated client.
 */
using System;

namespace Assets.Scripts.Scenes.Maintenance
{
    public interface IMaintenanceService
    {
        void GetMaintenanceInfo();
        void NotifyMaintenanceIsComming();
        event EventHandler<MaintenanceStateReceivedArgs> MaintenanceStateReceived;
        event EventHandler<MaintenanceIsCommingArgs> MaintenanceIsComming;
        event EventHandler<MaintenanceStartedArgs> MaintenanceStarted;
        event EventHandler MaintenanceStopped;
        event EventHandler ClientIsDeprecated;
    }
}
