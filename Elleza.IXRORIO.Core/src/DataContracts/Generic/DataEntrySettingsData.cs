using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Class is used to hold dataentry settings per equipment.
    /// </summary>
    [Serializable]
    public class DataEntrySettingsData
    {
        /// <summary>Gets or sets the equipment id.</summary>
        /// <value>The equipment id.</value>
        public int equipmentId { get; set; }

        /// <summary>Gets or sets the setting time frame. (in minutes)
        /// (used in equipmentsettings section)
        /// </summary>
        /// <value>The setting time frame.</value>
        public int? deSettingTimeFrame { get; set; }

        /// <summary>Gets or sets the setting exclude less than.
        /// (used in equipmentsettings section)
        /// </summary>
        /// <value>The setting exclude less than.</value>
        public decimal? deSettingExcludeLessThan { get; set; }

        /// <summary>Gets or sets the odi note history timeframe. (in minutes)
        /// if value is empty, it is using the deSettingTimeFrame value.
        /// </summary>
        /// <value>The odi note history timeframe.</value>
        public int? odiNoteHistoryTimeFrame { get; set; }

    }



    /// <summary>
    /// Class is used to hold modified equipmentstatus data.    
    /// </summary>
    public class DataEntryEquipmentStatusEventData
    {
        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        /// <value>
        /// The time stamp.
        /// </value>
        public DateTimeOffset timeStamp { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        public double duration { get; set; }


        /// <summary>
        /// These are string forms held beside timeStamp and duration. Nothing keeps the two forms
        /// in step, so setting one form leaves the other as it was; for example, duration stays 0
        /// if only deDuration is set.
        /// </summary>
        public string deTimeStamp { get; set; }
        public string deDuration { get; set; }

    }
}
