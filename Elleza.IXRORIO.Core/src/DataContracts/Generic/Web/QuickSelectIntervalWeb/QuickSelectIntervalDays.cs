/*
 * Computes day-based ranges: today, yesterday, or a count of days read from the selected member's
 * description. The constructor accepts either a member name or a description. The computed range
 * passes through TimeHelper.AdjutStartStopTimes and then FormatDateTimeISO.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    public class QuickSelectIntervalDays : AQuickSelectInterval

    {
        private QuickSelect_Days m_enumQuickSelect { get; set; }
               
        public QuickSelectIntervalDays(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow, bool p_adjustStopTimes)
            : base(p_timeframeSection, p_dtNow, p_adjustStopTimes)
        {
            var enumQuickSelect = QuickSelect_Days.Today;
            // Throws only when the value is neither a member name nor a parsable description; a
            // name match wins, and the TryDescriptionParse result is used only in the else branch.
            if (!Enum.IsDefined(typeof(QuickSelect_Days), this.TimeframeSection.QuickSelect) && !TimeframeSection.QuickSelect.TryDescriptionParse<QuickSelect_Days>(out enumQuickSelect))
            {
                throw new ArgumentNullException("QuickSelect");
            }

            if (Enum.IsDefined(typeof(QuickSelect_Days), this.TimeframeSection.QuickSelect))
            {
                m_enumQuickSelect = (QuickSelect_Days)Enum.Parse(typeof(QuickSelect_Days), p_timeframeSection.QuickSelect);                
            }
            else
            {
                this.m_enumQuickSelect = enumQuickSelect;
            }
        }

        public override DefaultWebTimeFrameSectionSettings CalcQuickSelectIntervalDates()
        {
            DateTime dtStartDateTime = this.CurrentDateTime;
            DateTime dtStopDateTime = this.CurrentDateTime;
         

            switch (this.m_enumQuickSelect)
            {
                case QuickSelect_Days.Today:
                    dtStartDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, 0, 0, 0);
                    dtStopDateTime = dtStartDateTime.AddDays(1);
                    break;
                case QuickSelect_Days.Yesterday:
                    // Yesterday ends at today's midnight and starts 24 hours earlier.
                    dtStopDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, 0, 0, 0);
                    dtStartDateTime = dtStopDateTime.AddDays(-1);
                     break;
                default:
                    // The count comes from the member's description text; a non-numeric
                    // description falls back to 2 days.
                    var sDefaultValue = this.m_enumQuickSelect.GetDescription<QuickSelect_Days>();
                    var iDefaultValue = 0;
                    if (!int.TryParse(sDefaultValue, out iDefaultValue))
                    {
                        iDefaultValue = 2;
                    }
                    if (this.AdjustStopTime)
                    {
                        // With AdjustStopTime the range ends now with milliseconds dropped and
                        // starts at midnight N-1 days back, so the current partial day counts as
                        // one: N = 7 at 14:35 gives six days ago 00:00 to today 14:35.
                        dtStopDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, dtStartDateTime.Hour, dtStartDateTime.Minute, dtStartDateTime.Second, 0);
                        dtStartDateTime = dtStopDateTime.AddDays(iDefaultValue * -1 + 1);
                        dtStartDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, 0, 0, 0, 0);
                    }
                    else
                    {
                        // Otherwise the range is N whole days ending at today's midnight: N = 7
                        // gives seven days ago 00:00 to today 00:00.
                        dtStopDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, 0, 0, 0, 0);
                        dtStartDateTime = dtStopDateTime.AddDays(iDefaultValue * -1);
                    }
                    break;
            }
            TimeHelper.AdjutStartStopTimes(this.TimeframeSection, ref dtStartDateTime, ref dtStopDateTime);
            this.FormatDateTimeISO(dtStartDateTime, dtStopDateTime);
            return TimeframeSection;
        }
    }
}
