using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract for filtering when fetching data though the IXRORIO API service.
    /// </summary>
	public class APIFilter
	{

        /// <summary>
        /// Time range: Start DateTime
        /// Date must be formated as "2015-10-16;09:00:00"
        /// </summary>
        public string StartDateTime { get; set; }

        /// <summary>
        /// Time range: Stop DateTime
        /// Date must be formated as "2015-10-16;18:00:00"
        /// </summary>
        public string StopDateTime { get; set; }

        /// <summary>
        /// List of equipment name as a string array.
        /// </summary>
        public string[] EquipmentListByName { get; set; }

        /// <summary>
        /// List of shift names as a string array.
        /// </summary>
        public string[] ShiftListByName { get; set; }

        /// <summary>
        /// List of user group names as a string array.
        /// </summary>
        public string[] UserGroupListByName { get; set; }

        /// <summary>
        /// List of company group names as a string array.
        /// </summary>
        public string[] CompanyGroupListByName { get; set;}

        /// <summary>
        /// Work order.
        /// </summary>
        public string WorkOrder { get; set; }

        /// <summary>
        /// Work order operation. 
        /// </summary>
        public string WorkOrderOperation { get; set; }

        /// <summary>
        /// Part number.
        /// </summary>
        public string PartNumber { get; set; }

        /// <summary>
        /// List of custom variable names as a string array.
        /// </summary>
        public string[] CustomVariableListByName { get; set; }

        /// <summary>
        /// The most recent records.
        /// </summary>
        [OptionalField]
        private string m_mostRecentRecords;
        /// <summary>
        /// Gets or sets the most recent records.
        /// </summary>
        public string MostRecentRecords
        {
            // Kept as a string. OptionalField on the backing field keeps older payloads without it
            // valid.
            get { return m_mostRecentRecords; }
            set { m_mostRecentRecords = value; }
        }

        /// <summary>
        /// List of general status by name;
        /// </summary>
        [OptionalField]
        private string[] m_generalStatusByName;
        /// <summary>
        /// Each status list has an OptionalField backing field, so an absent list deserializes as
        /// null. Callers must treat null as no filter given.
        /// </summary>
        public string[] GeneralStatusByName
        {
            get { return m_generalStatusByName; }
            set { m_generalStatusByName = value; }
        }

        /// <summary>
        /// List of Cycle status by name;
        /// </summary>
        [OptionalField]
        private string[] m_cycleStatusByName;
        /// <summary>
        /// Cycle status names follow the same null handling as the general status list.
        /// </summary>
        public string[] CycleStatusByName
        {
            get { return m_cycleStatusByName; }
            set { m_cycleStatusByName = value; }
        }

        /// <summary>
        /// List of Planned Downtime status by name;
        /// </summary>
        [OptionalField]
        private string[] m_plannedDowntimeStatusByName;
        /// <summary>
        /// Planned downtime names follow the same null handling.
        /// </summary>
        public string[] PlannedDowntimeStatusByName
        {
            get { return m_plannedDowntimeStatusByName; }
            set { m_plannedDowntimeStatusByName = value; }
        }

        /// <summary>
        /// List of Unplanned Downtime status by name;
        /// </summary>
        [OptionalField]
        private string[] m_unPlannedDowntimeStatusByName;
        /// <summary>
        /// The backing field is spelled m_unPlannedDowntimeStatusByName. Its name is part of the
        /// serialized form, so renaming it changes that form.
        /// </summary>
        public string[] UnplannedDowntimeStatusByName
        {
            get { return m_unPlannedDowntimeStatusByName; }
            set { m_unPlannedDowntimeStatusByName = value; }
        }


    }
}
