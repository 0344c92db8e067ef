/*
 * Requests maintenance info, paired with an event carrying the received data.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IMaintenanceInfoProvider : IApiDataProvider
    {
        void GetMaintenanceInfo();

        event EventHandler<MaintenanceInfoReceivedArgs> MaintenanceInfoReceived;
    }
}
