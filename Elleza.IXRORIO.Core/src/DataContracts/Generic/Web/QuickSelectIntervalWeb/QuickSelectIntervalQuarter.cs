/*
 * Computes quarter-based ranges (this quarter, last quarter, or a count of quarters from the
 * member description), using TimeHelper to find quarter boundaries. The constructor accepts a name
 * or a description. The range passes through TimeHelper.AdjutStartStopTimes and FormatDateTimeISO.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    public class QuickSelectIntervalQuarter : AQuickSelectInterval
    {
        //Quarters
        private QuickSelect_Quarters m_enumQuickSelect { get; set; }

        public QuickSelectIntervalQuarter(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow, bool p_adjustStopTimes)
            : base(p_timeframeSection, p_dtNow,p_adjustStopTimes)
        {
            var enumQuickSelect = QuickSelect_Quarters.This_Quarter;
            // Throws ArgumentNullException when QuickSelect matches neither a member name nor a
            // description; a name match is used first.
            if (!Enum.IsDefined(typeof(QuickSelect_Quarters), this.TimeframeSection.QuickSelect) && !TimeframeSection.QuickSelect.TryDescriptionParse<QuickSelect_Quarters>(out enumQuickSelect))
            {
                throw new ArgumentNullException("QuickSelect");
            }

            if (Enum.IsDefined(typeof(QuickSelect_Quarters), this.TimeframeSection.QuickSelect))
            {
                m_enumQuickSelect = (QuickSelect_Quarters)Enum.Parse(typeof(QuickSelect_Quarters), p_timeframeSection.QuickSelect);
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
                case QuickSelect_Quarters.This_Quarter:
                    dtStartDateTime = TimeHelper.GetStartOfCurrentQuarter(dtStartDateTime);
                    // Both fixed choices span exactly three months from the quarter start
                    // TimeHelper returns.
                    dtStopDateTime = dtStartDateTime.AddMonths(3);
                    break;
                case QuickSelect_Quarters.Last_Quarter:
                    dtStartDateTime = TimeHelper.GetStartOfLastQuarter(dtStartDateTime);
                    dtStopDateTime = dtStartDateTime.AddMonths(3);
                    break;
                default:
                    var sDefaultValue = this.m_enumQuickSelect.GetDescription<QuickSelect_Quarters>();
                    var iDefaultValue = 0;
                    if (!int.TryParse(sDefaultValue, out iDefaultValue))
                    {
                        iDefaultValue = 2;
                    }

                    // The multi-quarter range is anchored at the end TimeHelper gives for the last
                    // quarter; N defaults to 2 when the description is not numeric.
                    dtStopDateTime = TimeHelper.GetEndOfLastQuarterQS(dtStartDateTime);

                    // With AdjustStopTime and that anchor already past, one quarter is dropped and
                    // the stop becomes now: N = 4 starts nine months before the anchor and ends at
                    // the current time. Otherwise N = 4 spans the twelve months up to the anchor.
                    if(this.AdjustStopTime && dtStopDateTime < this.CurrentDateTime)
                    {
                        iDefaultValue--;
                        dtStartDateTime = dtStopDateTime.AddMonths(iDefaultValue * 3 * -1);
                        dtStopDateTime = this.CurrentDateTime;
                    }
                    else
                    {
                        dtStartDateTime = dtStopDateTime.AddMonths(iDefaultValue * 3 * -1);
                    }

                    
                    break;
            }

            TimeHelper.AdjutStartStopTimes(this.TimeframeSection, ref dtStartDateTime, ref dtStopDateTime);
            this.FormatDateTimeISO(dtStartDateTime, dtStopDateTime);

            return TimeframeSection;
        }

    }
}
