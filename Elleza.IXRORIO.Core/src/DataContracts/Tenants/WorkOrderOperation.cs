/*
 * Serializable work order operation: one step of a work order on an equipment, with part counts,
 * status, timings, ideal and projected times, and display text. Three members rest on explicit
 * [OptionalField] backing fields, and the rest are auto-properties. Equal and EqualExcepKeyFields
 * compare different subsets of fields, and both round IdealOperationTime to 13 decimal places
 * first. ToString and ToStringData give an unlabelled key string and a labelled dump.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	[Serializable]
	public class WorkOrderOperation
	{
		/// <summary>
		/// These three fields back LastExternalUpdateTime, HasExternalIntegration and PartNumberId.
		/// With [OptionalField], formatter data that lacks them still deserializes, and each
		/// missing field keeps its type default, null or 0. That matches the initializers shown,
		/// which deserialization does not run.
		/// </summary>
		[System.Runtime.Serialization.OptionalField]
		private DateTimeOffset? m_lastExtUpdTime = null;
		[System.Runtime.Serialization.OptionalField]
		private int m_hasExtInt = 0;
		[System.Runtime.Serialization.OptionalField]
		private int m_partNumberId = 0;

		public int WorkOrderOperationId { get; set; }
		public int WorkOrderId { get; set; }
		public int EquipmentId { get; set; }
		public string Operation { get; set; }
		public int PartCountPerCycle { get; set; }
		public int? GoodParts { get; set; }
		public int? ScrapParts { get; set; }
		public DateTimeOffset? StartTime { get; set; }
		public DateTimeOffset? CurrentStatusTime { get; set; }
		public DateTimeOffset? LastStartTime { get; set; }
		public DateTimeOffset? FinishTime { get; set; }
		public DateTimeOffset? LastConfirmedTime { get; set; }
		/// <summary>
		/// Backed by m_lastExtUpdTime rather than an auto-property, so it reads and writes the
		/// optional field above; HasExternalIntegration and PartNumberId follow the same pattern.
		/// </summary>
		public DateTimeOffset? LastExternalUpdateTime { get { return m_lastExtUpdTime; } set { m_lastExtUpdTime = value; } }
		public byte StatusId { get; set; }
		public int Ordinal { get; set; }
		public decimal? IdealOperationTime { get; set; }
		public int OperationTimeSourceId { get; set; }
		public string EquipmentName { get; set; }
		public IdealTime IdealTime { get; set; }
		public decimal ActualSetupTime { get; set; }
		public decimal? ProjectedMinutesToFinish { get; set; }
		public DateTimeOffset? ProjectedFinishTime { get; set; }
		public string Status { get; set; }
		public string StatusResourceKey { get; set; }
		public int? GoodPartsNew { get; set; }
		public int? ScrapPartsNew { get; set; }
		public string WorkOrderNumber { get; set; }
		public int HasExternalIntegration { get { return this.m_hasExtInt; } set { this.m_hasExtInt = value; } }
		public int PartNumberId { get { return this.m_partNumberId; } set { this.m_partNumberId = value; } }
		public bool IsProjectedFinishCalculated { get; set; }
		public string IdealOperationTimeDisplay 
		{ 
			get 
			{
				// A null IdealOperationTime gives an empty string rather than a number.
				if (!this.IdealOperationTime.HasValue)
					return string.Empty;

				// Divides 60 by IdealOperationTime in decimal and formats the result with up to
				// two decimals, dropping trailing zeros. For example, 1.5 gives 40, shown as "40",
				// and 7 gives 8.5714…, shown as "8.57"; the decimal separator follows the current
				// culture.
				var idealCycleTime = 60 / this.IdealOperationTime;
				return idealCycleTime.Value.ToString("0.##"); 
			} 
		}

		/// <summary>
		/// compare instance with this WorkOrderOperation based on its main data
		/// </summary>
		/// <param name="instance"></param>
		/// <returns>true if equal</returns>
		public bool Equal(WorkOrderOperation instance)
		{
			// Compares ids, Operation, PartCountPerCycle, good and scrap counts,
			// OperationTimeSourceId, LastExternalUpdateTime, StatusId and the rounded
			// IdealOperationTime; timings, names and projections are ignored. Because of the
			// rounding, 1.00000000000001 and 1.0 both become 1.0000000000000 and compare equal. A
			// null IdealOperationTime equals only another null, and a null instance throws
			// NullReferenceException.
			return
				this.WorkOrderOperationId == instance.WorkOrderOperationId && 
				this.WorkOrderId == instance.WorkOrderId && 
				this.EquipmentId == instance.EquipmentId &&
				this.Operation == instance.Operation &&
				this.PartCountPerCycle == instance.PartCountPerCycle &&
				this.GoodParts == instance.GoodParts &&
				this.ScrapParts == instance.ScrapParts &&
				(this.IdealOperationTime.HasValue ? (decimal?)Math.Round(this.IdealOperationTime.Value, 13) : null) == (instance.IdealOperationTime.HasValue ? (decimal?)Math.Round(instance.IdealOperationTime.Value, 13) : null) &&
				this.OperationTimeSourceId == instance.OperationTimeSourceId &&
				this.LastExternalUpdateTime == instance.LastExternalUpdateTime &&
				this.StatusId == instance.StatusId;
		}

		/// <summary>
		/// compare instance with this WorkOrderOperation based on its keys, operation,
		/// part count per cycle and ideal operation time
		/// </summary>
		/// <param name="instance"></param>
		/// <returns>true if equal</returns>
		public bool EqualExcepKeyFields(WorkOrderOperation instance)
		{
			// Compares only the three ids, Operation, PartCountPerCycle and the IdealOperationTime
			// rounded to 13 places, so counts, status, time source and external update time may
			// differ and still give true. A null instance throws NullReferenceException.
			return
				this.WorkOrderOperationId == instance.WorkOrderOperationId &&
				this.WorkOrderId == instance.WorkOrderId &&
				this.EquipmentId == instance.EquipmentId &&
				this.Operation == instance.Operation &&
				this.PartCountPerCycle == instance.PartCountPerCycle &&
				(this.IdealOperationTime.HasValue ? (decimal?)Math.Round(this.IdealOperationTime.Value, 13) : null) == (instance.IdealOperationTime.HasValue ? (decimal?)Math.Round(instance.IdealOperationTime.Value, 13) : null);
		}

        /// <summary>
        /// This is not technically complete, it only holds the key fields.
        /// </summary>
        /// <returns>string with key fields</returns>
		public override string ToString()
		{
			// Values are joined with no separators: number "W1", operation "10", an empty
			// equipment name, 2 parts per cycle and an ideal time of 1.5 give "W11021.5". The
			// decimal keeps its stored scale, so 1.50 prints as "1.50".
			return (
				(string.IsNullOrEmpty(this.WorkOrderNumber) ? string.Empty : this.WorkOrderNumber) +
				(string.IsNullOrEmpty(this.Operation) ? string.Empty : this.Operation) +
                (string.IsNullOrEmpty(this.EquipmentName) ? string.Empty : this.EquipmentName) +
                this.PartCountPerCycle.ToString() +
                (!this.IdealOperationTime.HasValue ? string.Empty : this.IdealOperationTime.ToString())
            ).Trim();
		}

		public string ToStringData()
		{
			// Each value follows its label, separated by spaces. Unlike ToString, this adds
			// LastExternalUpdateTime and StatusId, and a null value leaves only its label followed
			// by an extra space.
			return (
				"Work Order: " + (string.IsNullOrEmpty(this.WorkOrderNumber) ? string.Empty : this.WorkOrderNumber) + " " + 
				"Operation: " + (string.IsNullOrEmpty(this.Operation) ? string.Empty : this.Operation) + " " +
                "EquipmentName: " + (string.IsNullOrEmpty(this.EquipmentName) ? string.Empty : this.EquipmentName) + " " +
                "PartCountPerCycle: " + this.PartCountPerCycle.ToString() + " " +
				"IdealOperationTime: " + (!this.IdealOperationTime.HasValue ? string.Empty : this.IdealOperationTime.ToString()) + " " +
				"LastExternalUpdateTime: " + (!this.LastExternalUpdateTime.HasValue ? string.Empty : this.LastExternalUpdateTime.ToString()) + " " +
				"StatusId: " + this.StatusId.ToString()
			).Trim();
		}
	}
}
