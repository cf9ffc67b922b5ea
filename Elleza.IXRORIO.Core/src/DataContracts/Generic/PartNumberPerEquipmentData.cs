using System;
using System.ComponentModel.DataAnnotations;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// This type has no DataContract, so every public property is serialized by the serializer in
    /// use. A zero PartNumberId is sent rather than dropped.
    /// </summary>
    [Serializable]
    public class PartNumberPerEquipmentData
    {
        /// <summary>
        /// The equipment id
        /// </summary>
        public int EquipmentId { get; set; }

        /// <summary>
        /// The equipment name or sensor name in IXRORIO.
        /// </summary>
        public string EquipmentName { get; set; }

        /// <summary>
        /// The equipment/Sensor description
        /// </summary>
        public string EquipmentDescription { get; set; }

        /// <summary>
        /// The part number id of the selected part number
        /// </summary>
        public int PartNumberId { get; set; }

        /// <summary>
        /// The selected part number
        /// </summary>
        public string PartNumber { get; set; }

        /// <summary>
        /// The part description shown next to PartNumber, which may be null.
        /// </summary>
        public string PartDescription { get; set; }

        /// <summary>
        /// The time stamp of the user
        /// </summary>
        public DateTimeOffset TimeStamp { get; set; }

        /// <summary>
        /// The action of the user.
        /// </summary>
        public byte StatusAction { get; set; }

        /// <summary>
        /// The id of the current Plant
        /// </summary>
        public int PlantId { get; set; }

        /// <summary>
        /// The time zone id of the Equipment
        /// </summary>
        public string EquipmentTimeZoneId { get; set; }
    }

}
