/*
 * Data contract for one part count event. It holds the equipment, part number and part count type
 * the event belongs to, along with the quantity, a client GUID, status, color and notes. Several
 * ids and the quantity are nullable ints, so a missing value is null. The non-nullable ids read as
 * 0 when they are absent.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class PartCountEventData
    {

        [DataMember] public int partCountEventID { get; set; }
        [DataMember] public int? partNumberHistID { get; set; }
        [DataMember] public DateTimeOffset TimeStamp { get; set; }
        [DataMember] public int equipmentHistId { get; set; }
        [DataMember] public int? userHistId { get; set; }
        [DataMember] public int partCountId { get; set; }
        [DataMember] public int? partCountHistId { get; set; }
        /// <summary>
        /// Nullable, so a quantity that was never set stays null and is not confused with a real
        /// count of 0.
        /// </summary>
        [DataMember] public int? quantity { get; set; }
        [DataMember] public Guid ClientGUID { get; set; }
        /// <summary>
        /// Nullable byte: it holds 0 to 255, or null.
        /// </summary>
        [DataMember] public byte? statusId { get; set; }
        [DataMember] public int PartCountColor { get; set; }
        [DataMember] public int PartNumberId { get; set; }
        [DataMember] public string PartNumber { get; set; }
        [DataMember] public int EquipmentId { get; set; }
        [DataMember] public string EquipmentName { get; set; }
        [DataMember] public int? partCountTypeId { get; set; }
        [DataMember] public string partCountTypeName { get; set; }
        [DataMember] public string  partCountTypeName_resourceKey { get; set; }
        [DataMember] public string partCountIdentifier { get; set; }
        [DataMember] public string partCountDescription { get; set; }

        [DataMember] public int PartNumberStatusId { get; set; }

        [DataMember] public string Notes { get; set; }

    }
}
