
/*
 * Holds one work order row whose dates, quantities, counts and times are kept as unparsed strings
 * alongside integer ids. InitializeData blanks most text fields and Clone copies the row. Four
 * string builders render different field sets: ToString joins selected values into one unlabeled
 * string, while the other three emit labeled, comma-separated text.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class WorkOrderImportData : ICloneable
    {
        public int WorkOrderId { get; set; }
        public string WorkOrderNumber { get; set; }
        public string WorkOrderDescription { get; set; }
        public int PartNumberId { get; set; }
        public string PartNumber { get; set; }
        public string StartDate { get; set; }
        public string DueDate { get; set; }
        public string BuildQuantity { get; set; }
        public int WorkOrderOperationId { get; set; }
        public string WorkOrderOperation { get; set; }
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public string PartCountsPerCycle { get; set; }
        public string IdealOperationTime { get; set; }
        public string OperatorUserName { get; set; }
        public string WorkOrderOperationStatus { get; set; }
        public string EquipmentStatusIdentifier { get; set; }
        public string SetEquipmentStatus { get; set; }
        public string Overwrite { get; set; }
        public int Ordinal { get; set; }
        public string ImportUnsupportedFormatMessage { get; set; }

        /// <summary>
        /// Sets twelve text fields to empty. OperatorUserName, WorkOrderOperationStatus,
        /// EquipmentStatusIdentifier and SetEquipmentStatus keep their values, as do all int
        /// fields, so calling this does not fully reset a reused instance.
        /// </summary>
        public void InitializeData()
        {
            WorkOrderNumber = string.Empty;
            WorkOrderDescription = string.Empty;
            WorkOrderOperation = string.Empty;
            PartNumber = string.Empty;
            StartDate = string.Empty;
            DueDate = string.Empty;
            BuildQuantity = string.Empty;
            EquipmentName = string.Empty;
            PartCountsPerCycle = string.Empty;
            IdealOperationTime = string.Empty;
            Overwrite = string.Empty;
            ImportUnsupportedFormatMessage = string.Empty;
        }

        /// <summary>
        /// This is a shallow copy, but every field is an int or a string, so the copy can be
        /// changed without touching the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Joins the values with no separators, leaves Ordinal out when it is zero, then trims the
        /// ends. Example: WorkOrderNumber "WO1", PartNumber "P2", Ordinal 3 and the rest empty give
        /// "WO1P23". Null and empty fields both add nothing.
        /// </summary>
        public override string ToString()
        {
            return
              ((string.IsNullOrEmpty(WorkOrderNumber) ? string.Empty : WorkOrderNumber) +
               (string.IsNullOrEmpty(PartNumber) ? string.Empty : PartNumber) +
               (string.IsNullOrEmpty(StartDate) ? string.Empty : StartDate.ToString()) +
               (string.IsNullOrEmpty(WorkOrderOperation) ? string.Empty : WorkOrderOperation) +
               (string.IsNullOrEmpty(EquipmentName) ? string.Empty : EquipmentName) +
               (string.IsNullOrEmpty(Overwrite) ? string.Empty : Overwrite) +
               (Ordinal == 0 ? string.Empty : Ordinal.ToString()) +
               (string.IsNullOrEmpty(ImportUnsupportedFormatMessage) ? string.Empty : ImportUnsupportedFormatMessage)).Trim();
        }

        /// <summary>
        /// Every label appears even when its value is missing. StartDate, DueDate and BuildQuantity
        /// are tested only for null, but an empty value still prints as nothing. Example:
        /// WorkOrderNumber "WO1" alone yields
        /// "WorkOrderNumber:WO1,WorkOrderDescription:,PartNumber:,StartDate:,DueDate:,BuildQuantity:".
        /// </summary>
        public string WorkOrderToString()
        {
            return ("WorkOrderNumber:" + (string.IsNullOrEmpty(WorkOrderNumber) ? string.Empty : WorkOrderNumber) +
               ",WorkOrderDescription:" + (string.IsNullOrEmpty(WorkOrderDescription) ? string.Empty : WorkOrderDescription) +
               ",PartNumber:" + (string.IsNullOrEmpty(PartNumber) ? string.Empty : PartNumber) +
               ",StartDate:" + (StartDate == null ? string.Empty : StartDate.ToString()) +
               ",DueDate:" + (DueDate == null ? string.Empty : DueDate.ToString()) +
               ",BuildQuantity:" + (BuildQuantity == null ? string.Empty : BuildQuantity).ToString()
               ).Trim();
        }

        /// <summary>
        /// Labeled text for five fields only: order number, operation, equipment name, part counts
        /// per cycle and ideal operation time.
        /// </summary>
        public string WorkOrderOperationToString()
        {
            return ("WorkOrderNumber:" + (string.IsNullOrEmpty(WorkOrderNumber) ? string.Empty : WorkOrderNumber) +
               ",WorkOrderOperation:" + (string.IsNullOrEmpty(WorkOrderOperation) ? string.Empty : WorkOrderOperation) +
               ",EquipmentName:" + (string.IsNullOrEmpty(EquipmentName) ? string.Empty : EquipmentName) +
               ",PartCountsPerCycle:" + (string.IsNullOrEmpty(PartCountsPerCycle) ? string.Empty : PartCountsPerCycle) +
               ",IdealOperationTime:" + (string.IsNullOrEmpty(IdealOperationTime) ? string.Empty : IdealOperationTime)
               ).Trim();
        }

        /// <summary>
        /// Labels twelve fields. Unlike ToString, it always prints Ordinal, so a zero shows as
        /// "Ordinal:0". The ids, operator, status fields and ImportUnsupportedFormatMessage are
        /// left out.
        /// </summary>
        public string AllWorkOrderToString()
        {
            return ("WorkOrderNumber:" + (string.IsNullOrEmpty(WorkOrderNumber) ? string.Empty : WorkOrderNumber) +
               ",WorkOrderDescription:" + (string.IsNullOrEmpty(WorkOrderDescription) ? string.Empty : WorkOrderDescription) +
               ",PartNumber:" + (string.IsNullOrEmpty(PartNumber) ? string.Empty : PartNumber) +
               ",EquipmentName:" + (string.IsNullOrEmpty(EquipmentName) ? string.Empty : EquipmentName) +
               ",WorkOrderOperation:" + (string.IsNullOrEmpty(WorkOrderOperation) ? string.Empty : WorkOrderOperation) +
               ",Ordinal:" + Ordinal.ToString() +
               ",PartCountsPerCycle:" + (string.IsNullOrEmpty(PartCountsPerCycle) ? string.Empty : PartCountsPerCycle) +
               ",IdealOperationTime:" + (string.IsNullOrEmpty(IdealOperationTime) ? string.Empty : IdealOperationTime) +
               ",StartDate:" + (StartDate == null ? string.Empty : StartDate.ToString()) +
               ",DueDate:" + (DueDate == null ? string.Empty : DueDate.ToString()) +
               ",BuildQuantity:" + (BuildQuantity == null ? string.Empty : BuildQuantity).ToString() +
               ",Overwrite:" + (string.IsNullOrEmpty(Overwrite) ? string.Empty : Overwrite)
               ).Trim();
        }
    }
}
