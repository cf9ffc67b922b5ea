/*
 * Holds five lists of integer status ids, grouped as general, specific, cycle, planned downtime
 * and unplanned downtime, with no behavior.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentDataContainer
{
    public class EquipmentStatusIdsContainer
    {
        public List<int> GeneralStatusIds { get; set; }
        public List<int> SpecificStatusIds { get; set; }
        public List<int> CycleStatusIds { get; set; }
        public List<int> PlannedDowntimeStatusIds { get; set; }
        public List<int> UnplannedDowntimeStatusIds { get; set; }

    }
}
