using System;
using System.Collections.Generic;
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Parallel string lists that feed one chart; Clone gives each list its own copy.
    /// </summary>
    public class MobileReadyChartData : ICloneable
    {
        /// <summary>
        /// Unique Identification of the Equipment
        /// </summary>
        public int EquipmentId { get; set; }
        /// <summary>
        /// Name of the Equipment
        /// </summary>
        public string EquipmentName { get; set; }
        /// <summary>
        /// Total Equipments list( for example a Report Group is selected, then the List will contain names of all the equipments part
        /// of the Report Group)
        /// </summary>
        public List<string> TotalEquipments { get; set; }
        /// <summary>
        /// Ticks of each DateTime
        /// </summary>
        public List<string> TotalDateTicks { get; set; }
        /// <summary>
        /// Total Duration of all Status for each Equipment
        /// </summary>
        public List<string> TotalStatusDurations { get; set; }
        /// <summary>
        /// Status Color associated with each Equipment
        /// </summary>
        public List<string> TotalStatusColors { get; set; }
        /// <summary>
        /// Names of each Equipment
        /// </summary>
        public List<string> TotalStatusNames { get; set; }
        /// <summary>
        /// Clone Method
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Strings are immutable, so new lists holding the same strings make the copy
            // independent.
            MobileReadyChartData clone = new MobileReadyChartData();
            clone.EquipmentId = this.EquipmentId;
            clone.EquipmentName = this.EquipmentName;
            // A null list stays null in the clone instead of becoming empty.
            if (this.TotalEquipments != null)
            {
                clone.TotalEquipments = new List<string>();
                foreach (string chart in this.TotalEquipments)
                {
                    clone.TotalEquipments.Add(chart);
                }
            }
            if (this.TotalStatusColors != null)
            {
                clone.TotalStatusColors = new List<string>();
                foreach (string chart in this.TotalStatusColors)
                {
                    clone.TotalStatusColors.Add(chart);
                }
            }
            if (this.TotalDateTicks != null)
            {
                clone.TotalDateTicks = new List<string>();
                foreach (string chart in this.TotalDateTicks)
                {
                    clone.TotalDateTicks.Add(chart);
                }
            }
            if (this.TotalStatusDurations != null)
            {
                clone.TotalStatusDurations = new List<string>();
                foreach (string chart in this.TotalStatusDurations)
                {
                    clone.TotalStatusDurations.Add(chart);
                }
            }
            if (this.TotalStatusNames != null)
            {
                clone.TotalStatusNames = new List<string>();
                foreach (string chart in this.TotalStatusNames)
                {
                    clone.TotalStatusNames.Add(chart);
                }
            }
            return clone;
        }
    }
}
