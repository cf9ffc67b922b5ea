/*
 * Serializable work order: header data for one part number plus its list of WorkOrderOperation
 * items. Equal compares header fields only. ToString builds an unlabelled key string from the
 * header text, dates and quantity, and ToStringData builds a labelled version that also includes
 * StatusId.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	[Serializable]
	public class WorkOrder
	{
		public int WorkOrderId { get; set; }		
		public string WorkOrderNumber { get; set; }		
		public string WorkOrderDescription { get; set; }		
		public int PartNumberId { get; set; }		
		public DateTime StartTime { get; set; }		
		public DateTime? DueDate { get; set; }		
		public int? BuildQuantity { get; set; }		
		public byte StatusId { get; set; }		
		public List<WorkOrderOperation> WorkOrderOperations { get; set; }
		public string PartNumber { get; set; }
		public int HasWOEvents { get; set; }
		public string Status { get; set; }
		public string StatusResourceKey { get; set; }
		public int WorkOrderHistId { get; set; }

		/// <summary>
		/// WorkOrderOperations starts as an empty list, so a new order can take operations without
		/// a null check; the public setter can still replace it, null included.
		/// </summary>
		public WorkOrder() { WorkOrderOperations = new List<WorkOrderOperation>(); }

		/// <summary>
		/// compare instance with this WorkOrder based on its main data
		/// </summary>
		/// <param name="instance"></param>
		/// <returns>true if equal</returns>
		public bool Equal(WorkOrder instance)
		{
			// Ignores operations, HasWOEvents, Status, StatusResourceKey and WorkOrderHistId. The
			// nullable DueDate and BuildQuantity count two nulls as equal and a null against a
			// value as unequal. DateTime == compares ticks only, so a different Kind alone does
			// not make orders unequal. A null instance throws NullReferenceException.
			return
				this.WorkOrderId == instance.WorkOrderId && 
				this.WorkOrderNumber == instance.WorkOrderNumber && 
				this.WorkOrderDescription == instance.WorkOrderDescription && 
				this.PartNumberId == instance.PartNumberId && 
				this.StartTime == instance.StartTime && 
				this.DueDate == instance.DueDate && 
				this.BuildQuantity == instance.BuildQuantity && 
				this.StatusId == instance.StatusId && 
				this.PartNumber == instance.PartNumber;
		}

        /// <summary>
        /// This is not technically complete, it only holds the key fields.
        /// </summary>
        /// <returns>string with key fields</returns>
		public override string ToString()
		{
			// Values are joined with no separators: number "WO7", description "Cut", part "P1" and
			// quantity 5 give "WO7CutP1", then the date text, then "5". Only the .Date part of
			// each date is used, so time of day never changes the result, and the date text
			// follows the current culture.
			return (
				(string.IsNullOrEmpty(this.WorkOrderNumber) ? string.Empty : this.WorkOrderNumber) +
				(string.IsNullOrEmpty(this.WorkOrderDescription) ? string.Empty : this.WorkOrderDescription) +
				(string.IsNullOrEmpty(this.PartNumber) ? string.Empty : this.PartNumber) +
				this.StartTime.Date.ToString() +
				(this.DueDate == null ? string.Empty : this.DueDate.Value.Date.ToString()) +
				(!this.BuildQuantity.HasValue ? string.Empty : this.BuildQuantity.Value.ToString())
			).Trim();
		}

		public string ToStringData()
		{
			// Each value follows its label, and the values are separated by spaces. A missing
			// value leaves just its label, so a null DueDate yields "DueDate:  BuildQuantity:"
			// with two spaces, and Trim cannot remove that inner gap.
			return (
				"WorkOrder: " + (string.IsNullOrEmpty(this.WorkOrderNumber) ? string.Empty : this.WorkOrderNumber) + " " + 
				"WorkOrderDescription: " + (string.IsNullOrEmpty(this.WorkOrderDescription) ? string.Empty : this.WorkOrderDescription) + " " + 
				"PartNumber: " + (string.IsNullOrEmpty(this.PartNumber) ? string.Empty : this.PartNumber) + " " + 
				"StartTime: " + this.StartTime.Date.ToString() + " " + 
				"DueDate: " + (this.DueDate == null ? string.Empty : this.DueDate.Value.Date.ToString()) + " " + 
				"BuildQuantity: " + (!this.BuildQuantity.HasValue ? string.Empty : this.BuildQuantity.Value.ToString()) + " " + 
				"StatusId: " + this.StatusId.ToString()
			).Trim();
		}
	}
}
