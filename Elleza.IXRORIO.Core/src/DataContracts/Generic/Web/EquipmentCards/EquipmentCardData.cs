/*
 * Defines the data contracts that carry each equipment's card contents. EquipmentCardData pairs an
 * equipment id and name with a list of IEquipmentCardData, and each card class holds the values
 * for one section, tagged by its EquipmentCardSection string. Because that list is typed by an
 * interface, the KnownType attributes name the concrete classes that DataContractSerializer may
 * write or read there. SegmentCardData and StatusCardData are reused as nested members for shift,
 * hourly and status entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards{
    /// <summary>
    /// The declared item type of CardData is only the interface, so DataContractSerializer can
    /// handle a concrete card object in that list only if its class is listed here.
    /// </summary>
    [KnownType(typeof(HeaderCardData))]
    [KnownType(typeof(CurrentCardData))]
    [KnownType(typeof(EquipmentStatusesCardData))]
    [KnownType(typeof(UtilizationCardData))]
    [KnownType(typeof(PartsPerHourCardData))]
    [KnownType(typeof(WorkOrderCardData))]
    [KnownType(typeof(TimelineCardData))]
    [KnownType(typeof(ShiftHistoryCardData))]
    [Serializable]
    [DataContract]
    public class EquipmentCardData {
        [DataMember()]
        public int EquipmentId { get; set; }

        [DataMember()]
        public string EquipmentName { get; set; }

        [DataMember()]
        public List<IEquipmentCardData> CardData { get; set; }

    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class HeaderCardData: IEquipmentCardData {
        /// <summary>
        /// EquipmentId and EquipmentName have no DataMember, so under the opt-in DataContract they
        /// are left out of each serialized card; the enclosing EquipmentCardData carries both as
        /// data members.
        /// </summary>
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        [DataMember()]
        public string EquipmentCardSection { get; set; }
        [DataMember()]
        public string ForegroundColor { get; set; }
        [DataMember()]
        public string BackgroundColor { get; set; }
        [DataMember()]
        public string Flash { get; set; }
    }

    [DataContract(Namespace = "")]
    public class PartsPerHourCardData: IEquipmentCardData {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        [DataMember()]
        public string EquipmentCardSection { get; set; }
        /// <summary>
        /// With EmitDefaultValue false, a null plan is omitted, but a plan of 0 is still written,
        /// because null is the default of int?.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? PPHPlan { get; set; }
        /// <summary>
        /// TotalParts and Average are plain doubles, so a value of 0.0 is left out and the receiver
        /// sees the member as missing rather than zero.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double TotalParts { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? PPHPercent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double Average { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<SegmentCardData> Hourly { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public SegmentCardData CurrentShift { get; set; }
    }


    [Serializable]
    [DataContract(Namespace = "")]
    public class SegmentCardData: IEquipmentCardData {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        /// <summary>
        /// Every member here omits null, so a segment serializes only the fields that have been
        /// set.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentCardSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PeriodBackgroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PeriodForegroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TargetColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AverageColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Duration { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string DurationValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Percent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TargetPct { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AveragePct { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PeriodName { get; set; }
    }
    
    
    [DataContract(Namespace = "")]
    public class StatusCardData : IEquipmentCardData {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentCardSection { get; set; }
        /// <summary>
        /// EquipmentStatusId has no DataMember, so it is not serialized; only the status name and
        /// its display values are written.
        /// </summary>
        public int EquipmentStatusId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string EquipmentStatusName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string DurationValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Duration { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Percent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Flash { get; set; }
    }


    
    [Serializable]
    [DataContract(Namespace = "")]
    public class EquipmentStatusesCardData : IEquipmentCardData {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        [DataMember()]
        public string EquipmentCardSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<StatusCardData> GeneralStatuses { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<StatusCardData> SpecificStatuses { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public StatusCardData CurrentStatus { get; set; }
    }


    [Serializable]
    [DataContract(Namespace = "")]
    public class TimelineCardData: IEquipmentCardData {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        [DataMember()]
        public string EquipmentCardSection { get; set; }
        /// <summary>
        /// Status and connectivity timelines are kept in separate lists, and either one is omitted
        /// when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<EquipmentStatusTimelineWeb> TimelineData { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<ConnectivityTimelineWeb> ConnectivityTimelineData { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class UtilizationCardData : IEquipmentCardData {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        [DataMember()]
        public string EquipmentCardSection { get; set; }
        /// <summary>
        /// Two PeriodCardData members and a SegmentCardData for the current shift; any of them left
        /// null is omitted from the output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public PeriodCardData PeriodData { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public PeriodCardData PeriodDataCurrentShift { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public SegmentCardData CurrentShift { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class WorkOrderCardData : IEquipmentCardData {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        [DataMember()]
        public string EquipmentCardSection { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string WorkOrderNumber { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string WorkOrderOperation { get; set; }
        /// <summary>
        /// The quantities are nullable, so an unset count is omitted while a real 0 is still
        /// written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? BuildQuantity { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? Good { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? Scrap { get; set; }
    }


}
