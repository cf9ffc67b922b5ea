/*
 * Computes a rolling window of N hours ending at the current time, with N read from the
 * description of the selected member. The result goes only through FormatDateTimeISO, not through
 * TimeHelper.AdjutStartStopTimes.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    public class QuickSelectIntervalRollingHours : AQuickSelectInterval
    {
        //Rolling_Hours
        private QuickSelect_RollingHours m_enumQuickSelect { get; set; }

        public QuickSelectIntervalRollingHours(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow,bool p_adjustStopTimes)
            : base(p_timeframeSection, p_dtNow, p_adjustStopTimes)
        {
            var enumQuickSelect = QuickSelect_RollingHours.Rolling_1;
            // Only the description form is accepted here, not the member name; a value that does
            // not parse throws ArgumentNullException.
            if (!TimeframeSection.QuickSelect.TryDescriptionParse<QuickSelect_RollingHours>(out enumQuickSelect))
            {
                throw new ArgumentNullException("QuickSelect");
            }
            this.m_enumQuickSelect = enumQuickSelect;
        }

        public override DefaultWebTimeFrameSectionSettings CalcQuickSelectIntervalDates()
        {
            DateTime dtStartDateTime = this.CurrentDateTime;
            DateTime dtStopDateTime = this.CurrentDateTime;

            switch (this.m_enumQuickSelect)
            { 
                default:
                    var sDefaultValue = this.m_enumQuickSelect.GetDescription<QuickSelect_RollingHours>();
                    var iDefaultValue = 0;
                    if (!int.TryParse(sDefaultValue, out iDefaultValue))
                    {
                        iDefaultValue = 2;
                    }
                    // Stop is the current time to the millisecond and start is exactly N hours
                    // earlier: N = 4 at 14:35 gives 10:35 to 14:35. A non-numeric description
                    // gives N = 2.
                    dtStopDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, dtStartDateTime.Hour, dtStartDateTime.Minute, dtStartDateTime.Second, dtStartDateTime.Millisecond);
                    dtStartDateTime = dtStopDateTime.AddHours(iDefaultValue * -1);
                    break;
            }
            this.FormatDateTimeISO(dtStartDateTime, dtStopDateTime);
            return TimeframeSection;
        }

    }
}
