/*
 * Holds a work order operation's identifying text, ideal operation time and status values, and
 * compares two such records. Equal and EqualNoStatusId share the same identity test, and Equal
 * also requires a matching StatusId. ToString renders the fields as labeled text.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class WorkOrderUpdateStatusData
    {
        public string WorkOrderNumber { get; set; }
        public string PartNumber { get; set; }
        public string WorkOrderOperation { get; set; }
        public string EquipmentName { get; set; }
        public decimal? IdealOperationTime { get; set; }
        public int StatusId { get; set; }
        public int OriginalStatusId { get; set; }
        public int UserId { get; set; }
        public int EquipmentStatusId { get; set; }

        /// <summary>
        /// Strings compare by ordinal value. IdealOperationTime is rounded to 13 decimal places
        /// with banker's rounding; two nulls match and one null does not. Example: 1.00000000000004
        /// and 1.00000000000001 both round to 1.0000000000000 and match. OriginalStatusId, UserId
        /// and EquipmentStatusId are ignored, and a null argument throws NullReferenceException.
        /// </summary>
        public bool Equal(WorkOrderUpdateStatusData instance)
        {
            if (this.WorkOrderNumber == instance.WorkOrderNumber
                && this.PartNumber == instance.PartNumber
                && this.WorkOrderOperation == instance.WorkOrderOperation
                && this.EquipmentName == instance.EquipmentName
                && (this.IdealOperationTime.HasValue ? Math.Round(this.IdealOperationTime.Value, 13) : (decimal?)null) == (instance.IdealOperationTime.HasValue ? Math.Round(instance.IdealOperationTime.Value, 13) : (decimal?)null)
                && this.StatusId == instance.StatusId
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as Equal without StatusId, so records that differ only in status still match.
        /// </summary>
        public bool EqualNoStatusId(WorkOrderUpdateStatusData instance)
        {
            if (this.WorkOrderNumber == instance.WorkOrderNumber
                && this.PartNumber == instance.PartNumber
                && this.WorkOrderOperation == instance.WorkOrderOperation
                && this.EquipmentName == instance.EquipmentName
                && (this.IdealOperationTime.HasValue ? Math.Round(this.IdealOperationTime.Value, 13) : (decimal?)null) == (instance.IdealOperationTime.HasValue ? Math.Round(instance.IdealOperationTime.Value, 13) : (decimal?)null)
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Includes OriginalStatusId and StatusId but not UserId or EquipmentStatusId. A null time
        /// prints as empty, and a set time uses the current culture's decimal format.
        /// </summary>
        public override string ToString()
        {
            return "WorkOrderNumber: " + this.WorkOrderNumber
                + " WorkOrderOperation: " + this.WorkOrderOperation
                + " PartNumber: " + this.PartNumber
                + " EquipmentName: " + this.EquipmentName
                + " IdealOperationTime: " + (this.IdealOperationTime == null ? string.Empty : this.IdealOperationTime.ToString()).ToString()
                + " OriginalStatusId: " + this.OriginalStatusId.ToString()
                + " StatusId: " + this.StatusId.ToString();
        }
    }
}
