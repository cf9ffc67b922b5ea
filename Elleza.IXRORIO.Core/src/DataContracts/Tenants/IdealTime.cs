/*
 * Holds setup, cycle and operation times for a part number on an equipment, each with a source id.
 * A null time means no value is set.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    public class IdealTime : Interfaces.IIdealTime
    {
        public Int32 IdealTimeId { get; set; }

        public Int32 PartNumberId { get; set; }

        public Int32 EquipmentId { get; set; }

        public decimal? SetupTime { get; set; }

        public decimal? CycleTime { get; set; }

        public decimal? OperationTime { get; set; }

        public Int32 SetupTimeSourceId { get; set; }

        public Int32 CycleTimeSourceId { get; set; }

        public Int32 OperationTimeSourceId { get; set; }

        public Int32 StatusId { get; set; }

        /// <summary>
        /// OptionalField lets older serialized data that lacks this field still deserialize,
        /// leaving it null.
        /// </summary>
        [OptionalField]
		private string m_sPartNumber;
		public string PartNumber { get { return m_sPartNumber; } set { m_sPartNumber = value; } }

        /// <summary>
        /// The same applies here, where missing data leaves the flag false.
        /// </summary>
        [OptionalField]
		private bool m_forceUpdate;
		public bool ForceUpdate { get { return m_forceUpdate; } set { m_forceUpdate = value; } }
    }
}
