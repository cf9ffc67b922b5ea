/*
 * One piece of equipment's live state as a data contract: current general and specific status with
 * their colors, descriptions and durations, the active part and program, part counts,
 * parts-per-hour figures, connectivity and utilization. DataContractSerializer writes only members
 * marked [DataMember]. The Name on the DataContract keeps the contract name as
 * EquipmentCurrentData even if the class is renamed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
    [DataContract(Name = "EquipmentCurrentData")][Serializable]
    public class EquipmentCurrentData
    {
        [DataMember]
        public int id { get; set; }

        /// <summary>
        /// name has no [DataMember], so DataContractSerializer leaves it out of this contract and a
        /// receiver reads null.
        /// </summary>
        public string name { get; set; }

        [DataMember]
        public string equipmentDescription { get; set; }

        [DataMember]
        public int equipmentStatusTypeId { get; set; }

        /// <summary>
        /// Colors are held as plain int, so consumers convert them to a color type themselves.
        /// </summary>
        [DataMember]
        public int equipmentStatusColor { get; set; }

        [DataMember]
        public int equipmentStatusSpecificColor { get; set; }

        [DataMember]
        public string equipmentStatusDescription { get; set; }

        [DataMember]
        public string equipmentStatusSpecificDescription { get; set; }

        /// <summary>
        /// The general status and the specific status each have their own id, color, description
        /// and duration members.
        /// </summary>
        [DataMember]
        public int    equipmentSpecificStatusId { get; set; }

        [DataMember]
        public string equipmentStatusIdentifier { get; set; }
       
        /// <summary>
        /// Durations come as preformatted strings, so they cannot be summed or compared without
        /// parsing.
        /// </summary>
        [DataMember]
        public string currentDuration { get; set; }

        [DataMember]
        public string currentSpecificDuration { get; set; }

        [DataMember]
        public string Notes { get; set; }

        [DataMember]
        public string activePartNumber { get; set; }

        [DataMember]
        public int goodPartCounts { get; set; }

        [DataMember]
        public int scrapPartCounts { get; set; }

        [DataMember]
        public string scrapNotes { get; set; }

        [DataMember]
        public string userName { get; set; }

        [DataMember]
        public int rejectPartCounts { get; set; }

        [DataMember]
        public List<CustomVariableData> customVariableData { get; set; }

        /// <summary>
        /// Like name, equipmentNotes has no [DataMember] and is not serialized; Notes is the note
        /// member that does go out with the contract.
        /// </summary>
        public string equipmentNotes { get; set; }

        /// <summary>
        /// pph, pphPlan, pphPct and pphActual are nullable, so a missing figure stays null instead
        /// of reading as 0. pphPlan and pphActual are whole numbers, while pph and pphPct are
        /// doubles.
        /// </summary>
        [DataMember]
        public double? pph { get; set; }

        [DataMember]
        public int? pphPlan { get; set; }

        [DataMember]
        public double? pphPct { get; set; }

        [DataMember]
        public int pphColor { get; set; }

        [DataMember]
        public int? pphActual { get; set; }

        [DataMember]
        public string pphDisplayAs { get; set; }

        [DataMember]
        public int connectivityColor { get; set; }

        [DataMember]
        public string connectivityState { get; set; }

        [DataMember]
        public string connectivityStatus { get; set; }

        [DataMember]
        public string workOrderNumber { get; set; }

        [DataMember]
        public string activeProgramNumber { get; set; }

        [DataMember]
        public int? idealSetupTime { get; set; }

        [DataMember]
        public string actualSetupTime { get; set; }

        [DataMember]
        public double utilizationPct { get; set; }

        [DataMember]
        public int utilizationColor { get; set; }

        /// <summary>
        /// Nullable, so a missing start time is written as nil rather than as
        /// DateTimeOffset.MinValue.
        /// </summary>
        [DataMember]
        public DateTimeOffset? StartDateTime { get; set; }
    }
}
