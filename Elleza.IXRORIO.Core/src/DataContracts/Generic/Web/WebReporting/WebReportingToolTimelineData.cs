/*
 * Describes one segment of a tool timeline on top of AWebReportingDCIData. The copy constructor
 * takes the name, colours and both start times from an existing segment and derives the durations
 * from the given minutes.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    [System.Serializable]
    public class WebReportingToolTimelineData : AWebReportingDCIData
    {
        private WebReportingToolTimelineData previousTimelineData;
        private double totalMinutes;

        public WebReportingToolTimelineData()
        {

        }

        /// <summary>
        /// DurationValue uses double.ToString, so its decimal separator follows the current
        /// culture.
        /// </summary>
        public WebReportingToolTimelineData(WebReportingToolTimelineData p_timelineData, double p_totalMinutes)
        {
            this.Name = p_timelineData.Name;
            this.BackgroundColor = p_timelineData.BackgroundColor;
            this.ForegroundColor = p_timelineData.ForegroundColor;
            this.StartTime = p_timelineData.StartTime;
            this.StartTimeISO = p_timelineData.StartTimeISO;
            this.Duration = TimeHelper.ConvertFromMinutesSeconds(p_totalMinutes);
            this.DurationValue = p_totalMinutes.ToString();
        }
    }
}
