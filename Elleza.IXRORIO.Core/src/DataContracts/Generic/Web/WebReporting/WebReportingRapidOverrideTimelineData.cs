/*
 * Represents one rapid-override segment on a timeline using inherited AWebReportingDCIData
 * members. Its copy constructor clones a segment but replaces the duration.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingRapidOverrideTimelineData : AWebReportingDCIData
    {
        #region WEBREPORTING PROPERTIES

        /// <summary>
        /// Declaring a constructor with parameters removes the implicit parameterless one, so this
        /// keeps new WebReportingRapidOverrideTimelineData() available.
        /// </summary>
        public WebReportingRapidOverrideTimelineData()
        {
        }

        /// <summary>
        /// Copies the name, colors and start times from p_timelineData and rebuilds both duration
        /// fields from p_totalMinutes. A null p_timelineData throws NullReferenceException on the
        /// first line.
        /// </summary>
        public WebReportingRapidOverrideTimelineData(WebReportingRapidOverrideTimelineData p_timelineData, double p_totalMinutes)
        {
            this.Name = p_timelineData.Name;
            this.BackgroundColor = p_timelineData.BackgroundColor;
            this.ForegroundColor = p_timelineData.ForegroundColor;
            this.StartTime = p_timelineData.StartTime;
            this.StartTimeISO = p_timelineData.StartTimeISO;
            this.Duration = TimeHelper.ConvertFromMinutesSeconds(p_totalMinutes, DurationDisplayFormat.Default);
            // ToString() uses the current culture, so 90.5 minutes becomes "90.5" or "90,5"
            // depending on the decimal separator.
            this.DurationValue = p_totalMinutes.ToString();
        }

        #endregion
    }
}
