/*
 * Serializable row for a current OEE grid: one equipment name with its availability, performance,
 * quality and OEE values, each stored next to a target. There is also an efficiency target with no
 * matching actual value. All values are doubles, and no range check happens here.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class OEECurrentGridData
    {
        public string equipment { get; set; }
        public double availability { get; set; }
        public double availabilityTarget { get; set; }
        public double efficiencyTarget { get; set; }
        public double performance { get; set; }
        public double performanceTarget { get; set; }
        public double quality { get; set; }
        public double qualityTarget { get; set; }
        public double oee { get; set; }
        public double oeeTarget { get; set; }
    }
}
