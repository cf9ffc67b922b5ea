using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// One row of a current status report for one equipment. Colors and Duration are pre-formatted
    /// strings for display.
    /// </summary>
    public class EquipmentCurrentStatusData
    {
        /// <summary>
        /// Equipment Identifier.
        /// </summary>
        public int EquipmentId { get; set; }

        /// <summary>
        /// Equipment Status Identifier.
        /// </summary>
        public int EquipmentStatusId { get; set; }

        /// <summary>
        /// Equipment Name.
        /// </summary>
        public string EquipmentName { get; set; }

        /// <summary>
        /// Equipment Status Description.
        /// </summary>
        public string EquipmentStatusDescription { get; set; }

        /// <summary>
        /// General Status color for the given Equipment Status Description.
        /// </summary>
        public string GeneralStatusColor { get; set; }

        /// <summary>
        /// Specific Status color for the given Equipment Status Description.
        /// </summary>
        public string SpecificStatusColor { get; set; }

        /// <summary>
        /// Duaration between previous status event time and current status event time.
        /// </summary>
        public string Duration { get; set; }

        /// <summary>
        /// Resource for the Status so that it can comply to the localiza.
        /// </summary>
        public string StatusResourceKeyId { get; set; }

        /// <summary>
        /// Gneral Status of the Equipment.
        /// </summary>
        public string GeneralStatus { get; set; }

        /// <summary>
        /// Specific status of the Equipment.
        /// </summary>
        public string SpecificStatus { get; set; }

        /// <summary>
        /// Last Status Change date and time.
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// Notes.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Name of the User for whom the latest status change is logged.
        /// </summary>
        public string ActiveUserName { get; set; }

        /// <summary>
        /// Custom Command Id.
        /// </summary>
        public int CustomCommandId { get; set; }

        /// <summary>
        /// Custom Command Notes.
        /// </summary>
        public string CustomCommandNotes { get; set; }

        /// <summary>
        /// Planned PPH
        /// </summary>
        public int PPHPlan { get; set; }

        /// <summary>
        /// PPH Pct
        /// </summary>
        public double PPHPct { get; set; }
    }
}
