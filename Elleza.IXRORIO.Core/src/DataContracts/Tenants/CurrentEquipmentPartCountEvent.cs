/*
 * Part-count record for one equipment: quantity, part count id and type, notes and a timestamp,
 * with nullable part number and shift links. The confirmation members (last confirmed time,
 * confirmed good and scrap counts) are also nullable, so a record can exist with no confirmation
 * data.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class CurrentEquipmentPartCountEvent
    {
        public int equipmentId { get; set; }
        public int? partNumberId { get; set; }
        public string partNumber { get; set; }
        public int partCountId { get; set; }
        public int quantity { get; set; }
        public int? shiftHistId { get; set; }
        public int? shiftId { get; set; }
        public string notes { get; set; }
        public DateTimeOffset timeStamp { get; set; }
        public int partCountTypeId { get; set; }
        public DateTimeOffset? lastConfirmedTime { get; set; }
        public int? goodPartsConfirmed { get; set; }
        public int? scrapPartsConfirmed { get; set; }
    }


}
