/*
 * Records one event for an equipment process and tool, with a display name beside each id and
 * nullable readings.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts
{
	[Serializable]
	public class TMACChartEvent
	{
		public int TMACEventId { get; set; }
		public DateTimeOffset eventDate { get; set; }
		public string measurementSystem { get; set; }
		public Nullable<int> gainHP { get; set; }

		// equipment and process
		public int equipmentId { get; set; }
		public string equipmentName { get; set; }
		public int equipmentProcessId { get; set; }
		public string processName { get; set; }

		// tool
		public int TMACToolId { get; set; }
		public string toolNumber { get; set; }
		/// <summary>
		/// TMACToolId is a plain int and always has a value, while the section and job ids are
		/// nullable and may be absent.
		/// </summary>
		public Nullable<int> TMACSectionId { get; set; }
		public string sectionNumber { get; set; }
		public Nullable<int> TMACJobId { get; set; }
		public string jobNumber { get; set; }

		public Nullable<byte> eventCode { get; set; }
		public Nullable<int> idle { get; set; }
		public Nullable<int> peak { get; set; }
		public Nullable<int> learned { get; set; }
	}
}
