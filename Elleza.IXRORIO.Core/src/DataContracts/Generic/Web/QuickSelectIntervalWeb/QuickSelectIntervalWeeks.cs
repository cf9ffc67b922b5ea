/*
 * Computes week-based ranges using TimeHelper week helpers, which receive the configured start and
 * stop weekdays, the stored StartDateTime and StopDateTime, and the current time. The constructor
 * accepts a member name or a description. A multi-week choice starts from this week's or last
 * week's bounds and moves the start back by whole weeks.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    public class QuickSelectIntervalWeeks : AQuickSelectInterval

    {
        private QuickSelect_Weeks m_enumQuickSelect { get; set; }

        public QuickSelectIntervalWeeks(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow, bool p_adjustStopTimes)
            : base(p_timeframeSection, p_dtNow, p_adjustStopTimes)
        {
            var enumQuickSelect = QuickSelect_Weeks.This_Week;
            // Throws ArgumentNullException when QuickSelect matches neither a member name nor a
            // parsable description; the name form is tried first.
            if (!Enum.IsDefined(typeof(QuickSelect_Weeks), this.TimeframeSection.QuickSelect) && !TimeframeSection.QuickSelect.TryDescriptionParse<QuickSelect_Weeks>(out enumQuickSelect))
            {
                throw new ArgumentNullException("QuickSelect");
            }

            if (Enum.IsDefined(typeof(QuickSelect_Weeks), this.TimeframeSection.QuickSelect))
            {
                m_enumQuickSelect = (QuickSelect_Weeks)Enum.Parse(typeof(QuickSelect_Weeks), p_timeframeSection.QuickSelect);
            }
            else
            {
                this.m_enumQuickSelect = enumQuickSelect;
            }
        }

        public override DefaultWebTimeFrameSectionSettings CalcQuickSelectIntervalDates()
        {
            // The stored start and stop must be parsable, since the week helpers take them as
            // inputs; DateTime.Parse throws otherwise.
            DateTime dtTSStart = DateTime.Parse(this.TimeframeSection.StartDateTime);
            DateTime dtTSStop = DateTime.Parse(this.TimeframeSection.StopDateTime);
            DateTime dtStartDateTime = this.CurrentDateTime;
            DateTime dtStopDateTime = this.CurrentDateTime;

            switch (this.m_enumQuickSelect)
            {
                case QuickSelect_Weeks.This_Week:
                    TimeHelper.SetStartStopDateForThisWeek(ref dtStartDateTime, ref dtStopDateTime, this.SelectedStartDay, this.SelectedStopDay, dtTSStart, dtTSStop, this.CurrentDateTime, false);
                    break;
                case QuickSelect_Weeks.Last_Week:
                    TimeHelper.SetStartDateLastWeek(ref dtStartDateTime, ref dtStopDateTime, this.SelectedStartDay, this.SelectedStopDay, dtTSStart, dtTSStop, this.CurrentDateTime);
                    break;
                default:
                    var sDefaultValue = this.m_enumQuickSelect.GetDescription<QuickSelect_Weeks>();
                    var iDefaultValue = 0;
                    if (!int.TryParse(sDefaultValue, out iDefaultValue))
                    {
                        iDefaultValue = 2;
                    }
                    // With AdjustStopTime the base week is the current one, built with the adjust
                    // flag passed through; otherwise it is last week.
                    if (this.AdjustStopTime)
                    {
                        TimeHelper.SetStartStopDateForThisWeek(ref dtStartDateTime, ref dtStopDateTime, this.SelectedStartDay, this.SelectedStopDay, dtTSStart, dtTSStop, this.CurrentDateTime, this.AdjustStopTime);
                    }
                    else
                    {
                        TimeHelper.SetStartDateLastWeek(ref dtStartDateTime, ref dtStopDateTime, this.SelectedStartDay, this.SelectedStopDay, dtTSStart, dtTSStop, this.CurrentDateTime);
                    }
                    // The base week already counts as one of the N weeks, so the start moves back
                    // N-1 weeks: N = 4 moves it 21 days earlier, and a non-numeric description
                    // gives N = 2, a 7-day move.
                    iDefaultValue--;
                    if (this.AdjustStopTime)
                    {
                        dtStartDateTime = dtStartDateTime.AddDays(iDefaultValue * 7 * -1);
                    }
                    else
                    {
                        dtStartDateTime = dtStartDateTime.AddDays(iDefaultValue * 7 * -1);
                    }
                    break;
            }

            // With AdjustStopTime, a stop later than the current time is capped here.
            this.FormatDateTimeISO(dtStartDateTime, dtStopDateTime);

            return TimeframeSection;
        }

    }
}
