/*
 * Holds one machine's production figures for a chart date, shift and part: the setup, teardown,
 * idle and cycle times and the planned and unplanned downtime. It also carries identifying names
 * for the machine, its group and its connection. Instances sort by machine number.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class CMachineProduction : ISerializedContainer, IBaseContainer, IComparable
    {
        public int MachineID { get; set; }
        public string MachineNumber { get; set; }
        public string MachineName { get; set; }
        public int MachineGroupID { get; set; }
        public string MachineGroupName { get; set; }
        public DateTime ChartDate { get; set; }
        public int ShiftID { get; set; }
        public int PartID { get; set; }
        public double SetupTime { get; set; }
        public double TeardownTime { get; set; }
        public double IdleTime { get; set; }
        public double CycleTime { get; set; }
        public double PlannedDowntime { get; set; }
        public double UnplannedDowntime { get; set; }
        public string ConnectionName { get; set; }

        public CMachineProduction() { }

        /// <summary>
        /// Only Clear calls this method. The constructor does not, so a new instance has null
        /// strings until Clear runs.
        /// </summary>
        private void initializeMe()
        {
            MachineID = 0;
            MachineName = string.Empty;
            MachineNumber = string.Empty;
            MachineGroupID = 0;
            MachineGroupName = string.Empty;
            ChartDate = DateTime.MinValue;
            ShiftID = 0;
            PartID = 0;
            SetupTime = 0d;
            TeardownTime = 0d;
            IdleTime = 0d;
            CycleTime = 0d;
            PlannedDowntime = 0d;
            UnplannedDowntime = 0d;
            ConnectionName = string.Empty;
        }

        #region IBaseContainer

        public bool IsValid()
        {
            // The record counts as valid only when it has a positive machine ID.
            return MachineID > 0;
        }

        public IBaseContainer Copy()
        {
            // A shallow clone is enough here because every member is a value type or an immutable
            // string.
            return (CMachineProduction)MemberwiseClone();
        }

        public void Clear()
        {
            initializeMe();
        }

        public int CompareTo(object obj)
        {
            // The hard cast throws InvalidCastException for other types, and a null argument fails
            // when its MachineNumber is read. Numbers are compared as text, so "10" sorts before
            // "9".
            CMachineProduction reg = (CMachineProduction)obj;
            return string.Compare(this.MachineNumber, reg.MachineNumber);
        }
        #endregion
    }
}
