/*
 * Event data wrapping the MaintenanceInfoDto from the maintenance check, read-only after
 * construction.
 */
using System;
using Assets.Scripts.Domain.Dto;

namespace Assets.Scripts.Network.DataProviders
{
	public class MaintenanceInfoReceivedArgs : EventArgs
	{
		public MaintenanceInfoDto Info { get; private set; }

		public MaintenanceInfoReceivedArgs(MaintenanceInfoDto info)
        {
			Info = info;
        }
	}
}
