/*
 * Defines the data shapes that carry equipment state between layers. One class holds a
 * per-equipment snapshot that is serialized for web reporting. Another bundles the expression,
 * expression group, equipment expression, equipment communication and equipment lists handed over
 * together with a service history id. The remaining plain classes are flat rows for event and
 * per-day exports, each keyed by an equipment name and timestamped or dated. None of these types
 * hold logic beyond the one constructor, so any formatting, calculation or ordering of the values
 * happens in the code that fills them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    #region EquipmentCurrentData
    /// <summary>
    /// Snapshot of one piece of equipment as it is sent to a reporting view. Nearly every value,
    /// including counts, rates, durations, percentages and the start time, is typed as a string, so
    /// callers must format numbers and dates before assigning them and readers must parse them
    /// back.
    /// </summary>
    [DataContract]
    [Serializable]
    public class EquipmentCurrentDataJSON : IWebReportingData
    {
        /// <summary>
        /// With EmitDefaultValue set to false, a member still at its type default is left out of
        /// the serialized output rather than written as that default. For example, an EquipmentId
        /// of 0 or a null EquipmentName produces no member at all, so consumers must treat a
        /// missing member the same as zero or null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ShiftNames { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentDescription { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int EquipmentStatusTypeId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int EquipmentStatusId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentStatusColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentStatusSpecificColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentStatusDescription { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentStatusSpecificDescription { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentStatusIdentifier { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public string CurrentDurationValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CurrentDuration { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CurrentSpecificDurationValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CurrentSpecificDuration { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Notes { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ActivePartNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string GoodPartCounts { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ScrapPartCounts { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ScrapNotes { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UserName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string RejectPartCounts { get; set; }

        /// <summary>
        /// The list is not created by this class, so it stays null unless a caller assigns one, and
        /// a null list is omitted from the output under the same default-value rule.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<CustomVariableDataJSON> CustomVariableData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PPH { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PPHPlan { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PPHPct { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PPHActual { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IdealSetupTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ActualSetupTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ConnectivityColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ActiveProgramNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string WorkOrderNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BorderColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string StartDateTime { get; set; }

        /// <summary>
        /// Carried as a preformatted string like the other rates, so no numeric range is enforced
        /// here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string UtilizationPct {get;set;}
        
        [DataMember(EmitDefaultValue = false)]
        public string ConnectivityState { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ConnectivityStatus { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Flash { get; set; }
    }
    #endregion

    /// <summary>
    /// Bundles the related lists so they can be handed over as one unit. Unlike the snapshot class,
    /// its members do not set EmitDefaultValue, so a zero id or an empty list is still written out.
    /// </summary>
    [DataContract]
    public class ExpressionCommunicationData
    {
        [DataMember]
        public int DxServiceHistId { get; set; }

        [DataMember]
        public List<Tenants.Expression> Expressions { get; set; }
        [DataMember]
        public List<Tenants.ExpressionGroup> ExpressionGroups { get; set; }
        [DataMember]
        public List<Tenants.EquipmentExpression> EquipmentExpressions { get; set; }
        [DataMember]
        public List<Tenants.EquipmentCommunication> EquipmentCommunications { get; set; }
        [DataMember]
        public List<Tenants.Equipment> Equipments { get; set; }

        /// <summary>
        /// Starting every list empty lets callers add items straight away without null checks. A
        /// data contract serializer creates objects without running constructors, so after
        /// deserialization a list missing from the payload can still be null.
        /// </summary>
        public ExpressionCommunicationData()
        {
            Expressions = new List<Tenants.Expression>();
            ExpressionGroups = new List<Tenants.ExpressionGroup>();
            EquipmentExpressions = new List<Tenants.EquipmentExpression>();
            EquipmentCommunications = new List<Tenants.EquipmentCommunication>();
            Equipments = new List<Tenants.Equipment>();
        }
    }

    /// <summary>
    /// Plain export row with no serialization attributes, so whichever writer consumes it decides
    /// how each property is named and formatted. StatusAction is a single byte whose values are set
    /// by the producing code.
    /// </summary>
    public class ExportToAlarmStatusEvent
    {
        public string EquipmentName { get; set; }
        public string PartNumber { get; set; }
        public string WorkOrderNumber { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the offset alongside the instant, so rows from different time zones
        /// still compare and sort correctly.
        /// </summary>
        public DateTimeOffset TimeStamp { get; set; }
        public Byte StatusAction { get; set; }
        public string AlarmCode { get; set; }
        public string AlarmDescription { get; set; }
        public string AlarmType { get; set; }
        public string ShiftNames { get; set; }
    }

    /// <summary>
    /// One row per equipment and status for a day. Date is a preformatted string, while Duration
    /// and Percentage stay numeric so they can still be summed or compared.
    /// </summary>
    public class ExportToEquipmentStatusPerDay
    {
        public string EquipmentName { get; set; }
        public string EquipmentDescription { get; set; }
        public string Date { get; set; }
        public string Plant { get; set; }
        public string EquipmentGroup { get; set; }
        public string GeneralStatus { get; set; }
        public string SpecificStatus { get; set; }
        public double Duration { get; set; }
        public double Percentage { get; set; }
    }
    /// <summary>
    /// Each name is paired with its matching history id, so a row can be traced back to the record
    /// it came from and still be read without a lookup.
    /// </summary>
    public class ExportToProgramNumbersEvent
    {
        public string ProgramNumber { get; set; }

        public int PartNumberHistID { get; set; }
        public string PartNumber { get; set; }

        public int EquipmentHistID { get; set; }
        public string EquipmentName { get; set; }

        public int WorkOrderHistID { get; set; }
        public string WorkOrderNumber { get; set; }

        public int UserHistID { get; set; }
        public string userName { get; set; }

        public DateTimeOffset TimeStamp { get; set; }
        public Byte StatusAction { get; set; }
        public string ShiftNames { get; set; }
    }
    /// <summary>
    /// Smallest of the event rows, holding only the equipment, the time, the part number, the
    /// status byte and the shift names.
    /// </summary>
    public class ExportToPartNumbersEvent
    {
        public string EquipmentName { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public string PartNumber { get; set; }
        public Byte StatusAction { get; set; }
        public string ShiftNames { get; set; }
    }
    /// <summary>
    /// Holds the user's first and last name alongside the user name, so an export can show the full
    /// name without another lookup.
    /// </summary>
    public class ExportToUserEvent
    {
        public string EquipmentName { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public string UserName { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public Byte StatusAction { get; set; }
        public string ShiftNames { get; set; }
    }
    /// <summary>
    /// Links a work order operation to a part number and a user, adding part counts and a second
    /// status byte.
    /// </summary>
    public class ExportToWorkOrderOperationEvent
    {
        public string EquipmentName { get; set; }
        public string WorkOrderNumber { get; set; }
        public string Operation { get; set; }
        public string PartNumber { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        /// <summary>
        /// Nullable counts keep a missing value apart from a real zero. For example, a row with no
        /// good-part figure carries null, while a row that made no good parts carries 0.
        /// </summary>
        public int? GoodParts { get; set; }
        public int? ScrapParts { get; set; }
        public Byte StatusAction { get; set; }
        public Byte StatusId { get; set; }
        public string ShiftNames { get; set; }
    }
}
