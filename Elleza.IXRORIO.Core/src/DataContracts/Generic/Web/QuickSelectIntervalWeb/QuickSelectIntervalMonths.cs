/*
 * Computes month-based ranges (this month, last month, or a count of months from the selected
 * member's description), anchored at the first of a month at midnight. The constructor accepts a
 * member name or a description. The range goes through TimeHelper.AdjutStartStopTimes before
 * FormatDateTimeISO writes it back.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    public class QuickSelectIntervalMonths : AQuickSelectInterval
    {
        //Months
        private QuickSelect_Months m_enumQuickSelect { get; set; }

        public QuickSelectIntervalMonths(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow, bool p_adjustStopTimes)
            : base(p_timeframeSection, p_dtNow, p_adjustStopTimes)
        {
            var enumQuickSelect = QuickSelect_Months.This_Month;
            // Throws ArgumentNullException when QuickSelect is neither a member name nor a
            // parsable description; names win over descriptions.
            if (!Enum.IsDefined(typeof(QuickSelect_Months), this.TimeframeSection.QuickSelect) && !TimeframeSection.QuickSelect.TryDescriptionParse<QuickSelect_Months>(out enumQuickSelect))
            {
                throw new ArgumentNullException("QuickSelect");
            }

            if (Enum.IsDefined(typeof(QuickSelect_Months), this.TimeframeSection.QuickSelect))
            {
                m_enumQuickSelect = (QuickSelect_Months)Enum.Parse(typeof(QuickSelect_Months), p_timeframeSection.QuickSelect);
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
                case QuickSelect_Months.This_Month:
                    dtStartDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, 1, 0, 0, 0, 0);
                    dtStopDateTime = dtStartDateTime.AddMonths(1);
                    break;
                case QuickSelect_Months.Last_Month:
                    // Last month runs from the first of the previous month to the first of this
                    // month, both at midnight.
                    dtStopDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, 1, 0, 0, 0, 0);
                    dtStartDateTime = dtStopDateTime.AddMonths(-1);
                    break;
                default:
                    var sDefaultValue = this.m_enumQuickSelect.GetDescription<QuickSelect_Months>();
                    var iDefaultValue = 0;
                    if (!int.TryParse(sDefaultValue,out iDefaultValue))
                    {
                        iDefaultValue = 2;
                    }

                    // N whole months end at the first of this month; a non-numeric description
                    // gives N = 2.
                    dtStopDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, 1, 0, 0, 0, 0);
                    dtStartDateTime = dtStopDateTime.AddMonths(iDefaultValue * -1);


                    // With AdjustStopTime the window moves one month later and ends now, so N = 3
                    // covers the two previous months plus the current month to date; this is
                    // skipped only when now is exactly midnight on the first.
                    if(this.AdjustStopTime && dtStopDateTime < this.CurrentDateTime)
                    {
                        dtStopDateTime = this.CurrentDateTime;
                        dtStartDateTime = dtStartDateTime.AddMonths(1);
                    }
                    break;
            }
            TimeHelper.AdjutStartStopTimes(this.TimeframeSection, ref dtStartDateTime, ref dtStopDateTime);
            this.FormatDateTimeISO(dtStartDateTime, dtStopDateTime);
            return TimeframeSection;
        }

    }
}
