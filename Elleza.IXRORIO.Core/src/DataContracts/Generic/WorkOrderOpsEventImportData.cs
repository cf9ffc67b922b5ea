using System;
using System.Runtime.Serialization;


namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Represents a workorder ops event.
    /// </summary>
    public class WorkOrderOpsEventImportData
    {
        /// <summary>
        /// These text fields hold the import values as given. The id fields below are not filled
        /// from them here.
        /// </summary>
        public string WorkOrderNumber { get; set; }
        public string Operation { get; set; }
        public string Equipment { get; set; }
        public string PartNumber { get; set; }
        public string WorkOrderOperationStatus { get; set; }
        public string OperatorUserName { get; set; }
        public string EquipmentStatusIdentifier { get; set; }
        public string SetEquipmentStatus { get; set; }

        /// <summary>
        /// These ids default to 0 until something outside this class resolves them from the text
        /// fields above.
        /// </summary>
        public int WorkOrderId { get; set; }
        public int WorkOrderOperationId { get; set; }
        public int EquipmentId { get; set; }
        public int PartNumberId { get; set; }
        public int UserId { get; set; }
        public int EquipmentStatusId { get; set; }



        /// <summary>
        /// The fields are joined with no separator, so different inputs can give the same text. For
        /// example, WorkOrderNumber "A1" with Operation "B" and WorkOrderNumber "A" with Operation
        /// "1B" both give "A1B". The id fields are not part of the text, and if every field is
        /// empty the result is an empty string.
        /// </summary>
        public override string ToString()
        {
            // String concatenation already treats null as empty, so each check gives the same
            // result as appending the field directly.
            return (
                (string.IsNullOrEmpty(WorkOrderNumber) ? string.Empty : WorkOrderNumber) +
                (string.IsNullOrEmpty(Operation) ? string.Empty : Operation) +
                (string.IsNullOrEmpty(Equipment) ? string.Empty : Equipment) +
                (string.IsNullOrEmpty(PartNumber) ? string.Empty : PartNumber) +
                (string.IsNullOrEmpty(WorkOrderOperationStatus) ? string.Empty : WorkOrderOperationStatus) +
                (string.IsNullOrEmpty(OperatorUserName) ? string.Empty : OperatorUserName) +
                (string.IsNullOrEmpty(EquipmentStatusIdentifier) ? string.Empty : EquipmentStatusIdentifier) +
                (string.IsNullOrEmpty(SetEquipmentStatus) ? string.Empty : SetEquipmentStatus)
            ).Trim();

        }
    }

    /// <summary>
    /// Represents a part count event.
    /// </summary>
    public class PartCountEventImportData
    {
        /// <summary>
        /// Quantity and Overwrite are kept as raw text; nothing in this class parses or validates
        /// them.
        /// </summary>
        public string WorkOrderNumber { get; set; }
        public string Operation { get; set; }
        public string PartNumber { get; set; }
        public string Equipment { get; set; }
        public string PartCountIdentifier { get; set; }
        public string Quantity { get; set; }
        public string OperatorUserName { get; set; }
        public string Overwrite { get; set; }

        /// <summary>
        /// These ids default to 0 until something outside this class sets them.
        /// </summary>
        public int WorkOrderId { get; set; }
        public int WorkOrderOperationId { get; set; }
        public int EquipmentId { get; set; }
        public int PartNumberId { get; set; }
        public int PartCountId { get; set; }
        public int UserId { get; set; }

        /// <summary>
        /// The fields are joined with no separator and the ids are left out, so two events with
        /// equal text fields give identical strings even when their ids differ.
        /// </summary>
        public override string ToString()
        {
            return (WorkOrderNumber +
                Operation +
                PartNumber +
                Equipment +
                PartCountIdentifier +
                Quantity +
                OperatorUserName +
                Overwrite).Trim();
        }

        /// <summary>
        /// This gives a labelled form such as
        /// "WorkOrderNumber:WO1,Operation:10,...,Quantity:0,...". Unlike ToString, it can be read
        /// field by field.
        /// </summary>
        public string PartCountEventToString()
        {
            // Quantity is the only field given a default: null or empty prints "0", while every
            // other field prints nothing after its label. Trim can only remove whitespace before
            // the first label or after the last value.
            return ("WorkOrderNumber:" + (string.IsNullOrEmpty(WorkOrderNumber) ? string.Empty : WorkOrderNumber) +
                ",Operation:" + (string.IsNullOrEmpty(Operation) ? string.Empty : Operation) +
                ",PartNumber:" + (string.IsNullOrEmpty(PartNumber) ? string.Empty : PartNumber) +
                ",EquipmentName:" + (string.IsNullOrEmpty(Equipment) ? string.Empty : Equipment) +
                ",PartCountIdentifier:" + (string.IsNullOrEmpty(PartCountIdentifier) ? string.Empty : PartCountIdentifier) +
                ",Quantity:" + (string.IsNullOrEmpty(Quantity) ? "0" : Quantity.ToString()) +
                ",OperatorUserName:" + (string.IsNullOrEmpty(OperatorUserName) ? string.Empty : OperatorUserName) +
                ",Overwrite:" + (string.IsNullOrEmpty(Overwrite) ? string.Empty : Overwrite)).Trim();
        }
    }



    /// <summary>
    /// Class is used to hold user status data
    /// which is used in the user status report
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class WorkOrderUserStatusData
    {
        /// <summary>
        /// Gets or sets the work order id.
        /// </summary>
        /// <value>
        /// The work order id.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public int WorkOrderId { get; set; }

        /// <summary>
        /// Gets or sets the name of the work order.
        /// </summary>
        /// <value>
        /// The name of the work order.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string WorkOrderNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the operation.
        /// </summary>
        /// <value>
        /// The name of the operation.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string Operation { get; set; }

        /// <summary>
        /// Gets or sets the equipment id.
        /// </summary>
        /// <value>
        /// The equipment id.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        /// <summary>
        /// Gets or sets the name of the equipment.
        /// </summary>
        /// <value>
        /// The name of the equipment.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// Gets or sets the part number id.
        /// </summary>
        /// <value>
        /// The part number id.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public int PartNumberId { get; set; }

        /// <summary>
        /// Gets or sets the name of the part number.
        /// </summary>
        /// <value>
        /// The name of the part number.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string PartNumber { get; set; }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>
        /// The user id.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the shift id.
        /// </summary>
        /// <value>
        /// The shift id.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public int ShiftId { get; set; }

        /// <summary>
        /// Gets or sets the name of the shift.
        /// </summary>
        /// <value>
        /// The name of the shift.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string ShiftName { get; set; }

        /// <summary>
        /// Gets or sets the type of the equipment status.
        /// </summary>
        /// <value>
        /// The type of the equipment status.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentStatusTypeId { get; set; }

        /// <summary>
        /// Gets or sets the general equipment status.
        /// </summary>
        /// <value>
        /// The general equipment status.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string GeneralEquipmentStatus { get; set; }

        /// <summary>
        /// Gets or sets the equipment status id.
        /// </summary>
        /// <value>
        /// The equipment status id.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentStatusId { get; set; }

        /// <summary>
        /// Gets or sets the specific equipment status.
        /// </summary>
        /// <value>
        /// The specific equipment status.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string SpecificEquipmentStatus { get; set; }

        /// <summary>
        /// Gets or sets the good parts.
        /// </summary>
        /// <value>
        /// The good parts.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public int? GoodParts { get; set; }

        /// <summary>
        /// Gets or sets the scrap parts.
        /// </summary>
        /// <value>
        /// The scrap parts.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public int? ScrapParts { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>
        /// The start time.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string StartTime { get; set; }

        /// <summary>
        /// Gets or sets the stop time.
        /// </summary>
        /// <value>
        /// The stop time.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string StopTime { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string Duration { get; set; }

        /// <summary>
        /// Gets or sets the duration in seconds.
        /// </summary>
        /// <value>
        /// The duration in seconds.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public double DurationInSeconds { get; set; }


    }
}
