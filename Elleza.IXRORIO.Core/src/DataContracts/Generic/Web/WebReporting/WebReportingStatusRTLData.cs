/*
 * Holds the current-state row for one piece of equipment in a report. It covers the status, with
 * general and specific colour, description and duration, as well as production counts, setup
 * times, connectivity, the active part, program and work order, display colours and custom
 * variables. Almost every value is a preformatted string. Every member is a data member with
 * EmitDefaultValue false, so null strings, null lists and zero ints are left out, and clients must
 * supply their own defaults for absent fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    [System.Serializable]
    public class WebReportingStatusRTLData : IWebReportingData
    {
        /// <summary>
        /// An EquipmentId of 0 equals the int default and is not written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ShiftNames { get; set; }

        /// <summary>
        /// Id and Name are members separate from EquipmentId and EquipmentName; nothing here links
        /// them.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Id { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentDescription { get; set; }

        /// <summary>
        /// A status type or status id of 0 matches the int default and is not serialized.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentStatusTypeId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int EquipmentStatusId { get; set; }

        /// <summary>
        /// The general and Specific variants of colour, description and duration are independent
        /// members, and setting one does not set the other.
        /// </summary>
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


        /// <summary>
        /// Each duration comes as a ...Value string and a display string that are set separately.
        /// </summary>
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

        /// <summary>
        /// The part counts are strings, so a client must parse them before doing any arithmetic.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string GoodPartCounts { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ScrapPartCounts { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ScrapNotes { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UserName { get; set; }

        /// <summary>
        /// The PPH figures are strings as well, and this type computes no ratio from them.
        /// </summary>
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
        public string RejectPartCounts { get; set; }

        /// <summary>
        /// A null list is omitted, while an empty list is still emitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<CustomVariableDataJSON> CustomVariableData { get; set; }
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
        /// <summary>
        /// StartDateTime is a string, unlike the DateTimeOffset StartTime on timeline rows, so its
        /// format is whatever the filler writes.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string StartDateTime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string UtilizationPct { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ConnectivityState { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ConnectivityStatus { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Flash { get; set; }
    }
}
