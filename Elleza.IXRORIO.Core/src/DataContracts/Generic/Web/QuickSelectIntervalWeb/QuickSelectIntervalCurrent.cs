/*
 * Computes the range of the current hour, shift window, day, week, month, quarter or year around
 * CurrentDateTime, chosen by the QuickSelect name. Unlike the Days, Months and Quarter calculators
 * it does not pass the range through TimeHelper.AdjutStartStopTimes before formatting.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    public class QuickSelectIntervalCurrent : AQuickSelectInterval

    {
        private QuickSelect_Current m_enumQuickSelect { get; set; } = QuickSelect_Current.Day;

        public QuickSelectIntervalCurrent(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow, bool p_adjustStopTimes)
            : base(p_timeframeSection, p_dtNow, p_adjustStopTimes)
        {
            // Only exact member names are accepted, with no description fallback; an unknown name
            // throws ArgumentNullException. The settings must be non-null here, which the factory
            // ensures.
            if (!Enum.IsDefined(typeof(QuickSelect_Current), this.TimeframeSection.QuickSelect))
            {
                throw new ArgumentNullException("QuickSelect");
            }
            m_enumQuickSelect = (QuickSelect_Current)Enum.Parse(typeof(QuickSelect_Current), p_timeframeSection.QuickSelect);
        }

        public override DefaultWebTimeFrameSectionSettings CalcQuickSelectIntervalDates()
        {
            DateTime dtStartDateTime = this.CurrentDateTime;
            DateTime dtStopDateTime = this.CurrentDateTime;

            switch (this.m_enumQuickSelect)
            {
                case QuickSelect_Current.Shift:
                    // The shift window runs from midnight yesterday to midnight tomorrow: at 14:35
                    // today, start is yesterday 00:00 and stop is tomorrow 00:00, 48 hours in all.
                    dtStopDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, 0, 0, 0, 0);
                    dtStartDateTime = dtStopDateTime.AddDays(-1);
                    dtStopDateTime = dtStopDateTime.AddDays(1);
                    break;
                case QuickSelect_Current.Hour:
                    // Truncates to the whole hour, so 14:35 gives 14:00 to 15:00.
                    dtStartDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, dtStartDateTime.Hour, 0, 0, 0);
                    dtStopDateTime = dtStartDateTime.AddHours(1);
                    break;
                case QuickSelect_Current.Day:
                    dtStartDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, 0, 0, 0, 0);
                    dtStopDateTime = dtStartDateTime.AddDays(1);
                    break;
                case QuickSelect_Current.Week:
                    // The week bounds come from TimeHelper using the configured start day, with
                    // both ends passed by reference.
                    TimeHelper.SetStartStopDateByCurrentWeekDay(ref dtStartDateTime, ref dtStopDateTime, this.SelectedStartDay);
                    break;
                case QuickSelect_Current.Month:
                    dtStartDateTime = TimeHelper.GetCurrentMonthStartDay(dtStartDateTime);
                    dtStopDateTime = dtStartDateTime.AddMonths(1);

                    break;
                case QuickSelect_Current.Quarter:
                    dtStartDateTime = TimeHelper.GetStartOfCurrentQuarter(dtStartDateTime);
                    // The stop is derived from the current time, not from the quarter start, by
                    // TimeHelper's end-of-quarter helper.
                    dtStopDateTime = TimeHelper.GetEndOfCurrentQuarterQS(dtStopDateTime);

                    break;
                case QuickSelect_Current.Year:
                    dtStartDateTime = TimeHelper.GetCurrentYearStartDate(dtStartDateTime);
                    dtStopDateTime = dtStartDateTime.AddYears(1);
                    break;
            }
            this.FormatDateTimeISO(dtStartDateTime, dtStopDateTime);
            return TimeframeSection;
        }

    }
}
