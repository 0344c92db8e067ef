/*
 * Version string plus an optional maintenance start; the major and minor numbers are parsed from
 * the version on every read.
 */
using System;

namespace Assets.Scripts.Domain.Dto
{
	public class MaintenanceInfoDto
	{
		public string Version { get; set; }
		public DateTime? MaintenanceStart { get; set; }

		public int VersionMajor => int.Parse(VersionParts[0]);

		public int VersionMinor => int.Parse(VersionParts[1]);

		public override string ToString()
		{
			return string.Format("Version: {0}, time to start ={1}", Version, MaintenanceStart);
		}

		/// <summary>
		/// Splits on dots or commas and drops empty parts: "1.2.3" gives Major 1 and Minor 2, while
		/// "1" makes VersionMinor throw, as does a null Version or a non-numeric part.
		/// </summary>
		private string[] VersionParts => Version.Split(new[] { '.', ',' }, StringSplitOptions.RemoveEmptyEntries);
	}
}
