/*
 * Pairs an Id with a list of equipment status events; the list stays null until a caller assigns
 * it.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class DataEntryUnknownDowntimeData
    {
        public int Id { get; set; }
        public List<DataEntryEquipmentStatusEventData> UnknownDowntimeEvents { get; set; }
    }
}
