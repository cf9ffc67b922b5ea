using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	/// <summary>
	/// Equipment association to Scheduled Downtimes
	/// Since Equipment and Equipment Groups need scheduled downtime status on the Supervisor a one-many relationship was needed
	/// </summary>
	public class ScheduledDowntime_Equipment
	{
		/// <summary>
		/// The id of the new Scheduled Downtime
		/// </summary>
		public int ScheduledDowntimeId { get; set; }
		/// <summary>
		/// Equipment or Equipment Group Id
		/// </summary>
		public int? AssociatedId { get; set; }
		/// <summary>
		/// AssociatedType Id for Equipment or Equipment Group Id
		/// </summary>
		public int AssociatedTypeId { get; set; }
	}
	/// <summary>
	/// Downtime window linked to equipment and equipment groups through the association list.
	/// </summary>
	public class ScheduledDowntime
	{
		public int ScheduledDowntimeId { get; set; }
		public int EquipmentStatusId { get; set; }
		/// <summary>
		/// Start and end carry no offset, so both must be in the same time basis when compared.
		/// </summary>
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
		public string Description { get; set; }
		public int StatusId { get; set; }
		/// <summary>
		/// Since Equipment and Equipment Groups need scheduled downtime status on the Supervisor a one-many relationship was needed
		/// </summary>
		public List<ScheduledDowntime_Equipment> ScheduledDowntimeEquipments { get; set; }
		/// <summary>
		/// Display text, not a key; the association list holds the ids.
		/// </summary>
		public string Equipment { get; set; }
		public string EquipmentStatusDescription { get; set; }
	}
}
