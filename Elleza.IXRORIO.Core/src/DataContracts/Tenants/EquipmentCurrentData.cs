/*
 * Holds snapshots of equipment state: the status with its colors and duration, the active user, a
 * custom command, and the active part number's counts and plan figures. EquipmentAllCurrentData1
 * and EquipmentAllCurrentData carry mostly the same fields under partly different names, and the
 * second adds work order and command text. EquipmentCurrentPartNumberDataLegacy holds only the
 * part-number portion.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class EquipmentAllCurrentData1
	{
		public int EquipmentId { get; set; }

		public string EquipmentName { get; set; }

		public int EquipmentStatusId { get; set; }

		public string EquipmentStatusDescription { get; set; }

		public string GeneralStatusColor { get; set; }

		public string SpecificStatusColor { get; set; }

		/// <summary>
		/// Duration is a string, not a TimeSpan, so any arithmetic or comparison on it needs
		/// parsing first.
		/// </summary>
		public string Duration { get; set; }

		public string StatusResourceKeyId { get; set; }

		public string GeneralStatus { get; set; }

		public string SpecificStatus { get; set; }

		/// <summary>
		/// This is a DateTime? with no offset, unlike the DateTimeOffset used in other contracts
		/// here, and it is null when no start time is present.
		/// </summary>
		public DateTime? StartTime { get; set; }

		public string Notes { get; set; }

		public string ActiveUserName { get; set; }

		public int CustomCommandId { get; set; }

		public string CustomCommandNotes { get; set; }

		public string PartNumber { get; set; }

		public DateTime? PNStartTime { get; set; }

		public string PNDuration { get; set; }

		public int PNGoodPartCount { get; set; }

		public int PNScrapPartCount { get; set; }

		public int PNRejectPartCount { get; set; }

		public string PNScrapNotes { get; set; }

		public int PPHPlan { get; set; }

		public double PPHPct { get; set; }

		public int CurrentlyActive { get; set; }
	}

	public class EquipmentAllCurrentData
	{
		public int EquipmentId { get; set; }
		public string EquipmentName { get; set; }
		public int EquipmentStatusId { get; set; }
		public string EquipmentStatusDescription { get; set; }
		public string GeneralStatusColor { get; set; }
		public string SpecificStatusColor { get; set; }
		public string Duration { get; set; }
		/// <summary>
		/// This is named EquipmentStatusResourceKeyId here but StatusResourceKeyId in
		/// EquipmentAllCurrentData1, so a copy between the two classes that matches names will not
		/// pair them.
		/// </summary>
		public string EquipmentStatusResourceKeyId { get; set; }
		public string GeneralStatus { get; set; }
		public string SpecificStatus { get; set; }
		public DateTime? StartTime { get; set; }
		public string Notes { get; set; }
		public string ActiveUserName { get; set; }
		public int CustomCommandId { get; set; }
		public string CustomCommandNotes { get; set; }
		public string PartNumber { get; set; }
		public DateTime? PNStartTime { get; set; }
		public string PNDuration { get; set; }
		public int PNGoodPartCount { get; set; }
		public int PNScrapPartCount { get; set; }
		public int PNRejectPartCount { get; set; }
		public string PNScrapNotes { get; set; }
		/// <summary>
		/// EquipmentAllCurrentData1 names its same-typed fields PPHPlan, PPHPct and
		/// CurrentlyActive, without the PN prefix used here.
		/// </summary>
		public int PNPPHPlan { get; set; }
		public double PNPPHPct { get; set; }
		public int PNCurrentlyActive { get; set; }
		public string WorkOrderNumber { get; set; }
		public string CommandFlash { get; set; }
		public string CommandMessage { get; set; }
		public string CommandAlarm { get; set; }
	}

	public class EquipmentCurrentPartNumberDataLegacy
	{
		/// <summary>
		/// The names here are camelCase (equipmentId, partNumberId, partNumber), and the count
		/// fields drop the PN prefix used in the other two classes.
		/// </summary>
		public int equipmentId { get; set; }
		public int partNumberId { get; set; }
		public string partNumber { get; set; }
		public DateTime? StartTime { get; set; }
		public string Duration { get; set; }
		public int GoodPartCount { get; set; }
		public int ScrapPartCount { get; set; }
		public int RejectPartCount { get; set; }
		public int CurrentlyActive { get; set; }
		public string ScrapNotes { get; set; }
	}
}
