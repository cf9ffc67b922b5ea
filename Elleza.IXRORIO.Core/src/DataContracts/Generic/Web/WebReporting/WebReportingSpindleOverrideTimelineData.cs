/*
 * Represents one spindle-override segment on a timeline, adding spindle load and speed strings to
 * the inherited AWebReportingDCIData members. Its copy constructor clones a segment with a new
 * duration.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingSpindleOverrideTimelineData : AWebReportingDCIData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string SpindleLoad { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string SpindleSpeed { get; set; }

       
        /// <summary>
        /// Kept explicit because the parameterized constructor removes the implicit parameterless
        /// one.
        /// </summary>
        public WebReportingSpindleOverrideTimelineData()
        {
        }

        /// <summary>
        /// Copies the name, colors, start times, load and speed from p_timelineData and rebuilds
        /// both duration fields from p_totalMinutes. A null p_timelineData throws
        /// NullReferenceException.
        /// </summary>
        public WebReportingSpindleOverrideTimelineData(WebReportingSpindleOverrideTimelineData p_timelineData, double p_totalMinutes)
        {
            this.Name = p_timelineData.Name;
            this.BackgroundColor = p_timelineData.BackgroundColor;
            this.ForegroundColor = p_timelineData.ForegroundColor;
            this.StartTime = p_timelineData.StartTime;
            this.StartTimeISO = p_timelineData.StartTimeISO;
            this.Duration = TimeHelper.ConvertFromMinutesSeconds(p_totalMinutes, DurationDisplayFormat.Default);
            // ToString() follows the current culture, so 12.5 minutes becomes "12.5" or "12,5"
            // depending on the decimal separator.
            this.DurationValue = p_totalMinutes.ToString();
            this.SpindleLoad = p_timelineData.SpindleLoad;
            this.SpindleSpeed = p_timelineData.SpindleSpeed;
        }

        #endregion
    }
}
