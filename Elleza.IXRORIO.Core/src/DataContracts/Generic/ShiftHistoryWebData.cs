/*
 * Bundles one equipment id and name with its list of ShiftHistoryDataItemWebData periods and the
 * ShiftHistoryColorWebData that goes with them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class ShiftHistoryWebData
    {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<ShiftHistoryDataItemWebData> ShiftData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public ShiftHistoryColorWebData Colors { get; set; }
    }
}
