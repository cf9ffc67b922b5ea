/*
 * Computes hour-based ranges, then limits them by the span already stored in the settings. The
 * stored StartDateTime-to-StopDateTime length is moved to end at the current whole hour and used
 * as a bounding window. The constructor accepts a member name or a description, and the result is
 * written back with FormatDateTimeISO.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    public class QuickSelectIntervalHours : AQuickSelectInterval

    {
        //Hours
        private QuickSelect_Hours m_enumQuickSelect { get; set; }

        public QuickSelectIntervalHours(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow, bool p_adjustStopTimes)
            : base(p_timeframeSection, p_dtNow, p_adjustStopTimes)
        {
            var enumQuickSelect = QuickSelect_Hours.This_Hour;
            // Throws ArgumentNullException unless QuickSelect is a member name or a parsable
            // description; a name match takes precedence.
            if (!Enum.IsDefined(typeof(QuickSelect_Hours), this.TimeframeSection.QuickSelect) && 
                !TimeframeSection.QuickSelect.TryDescriptionParse<QuickSelect_Hours>(out enumQuickSelect))
            {
                throw new ArgumentNullException("QuickSelect");
            }
            if (Enum.IsDefined(typeof(QuickSelect_Hours), this.TimeframeSection.QuickSelect))
            {
                m_enumQuickSelect = (QuickSelect_Hours)Enum.Parse(typeof(QuickSelect_Hours), p_timeframeSection.QuickSelect);                
            }
            else
            {
                this.m_enumQuickSelect = enumQuickSelect;
            }
        }

        public override DefaultWebTimeFrameSectionSettings CalcQuickSelectIntervalDates()
        {
            // Both stored times must be parsable because their difference sets the bounding
            // window; DateTime.Parse throws otherwise.
            DateTime dtStart = DateTime.Parse(this.TimeframeSection.StartDateTime);
            DateTime dtStop = DateTime.Parse(this.TimeframeSection.StopDateTime);

            var subHours = dtStop.Subtract(dtStart).TotalHours;

            DateTime dtStartDateTime = this.CurrentDateTime;
            DateTime dtStopDateTime = this.CurrentDateTime;

            // Bounding window: with a stored 8-hour span and now 14:35, dtStop is 14:00 and
            // dtStart 06:00.
            dtStop = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, dtStartDateTime.Hour, 0, 0, 0);
            dtStart = dtStop.AddHours(subHours * -1);

            switch (this.m_enumQuickSelect)
            {
                case QuickSelect_Hours.This_Hour:
                    dtStartDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, dtStartDateTime.Hour, 0, 0, 0);
                    dtStopDateTime = dtStartDateTime.AddHours(1);
                    // For This_Hour the bounding window also moves one hour later, to 07:00 to
                    // 15:00 in that example, so the current hour stays inside it.
                    dtStart = dtStart.AddHours(1);
                    dtStop = dtStop.AddHours(1);
                    break;
                case QuickSelect_Hours.Last_Hour:
                    dtStopDateTime = new DateTime(dtStopDateTime.Year, dtStopDateTime.Month, dtStopDateTime.Day, dtStopDateTime.Hour, 0, 0, 0);
                    dtStartDateTime = dtStopDateTime.AddHours(-1);
                    break;
                default:
                    // N comes from the member description, defaulting to 2 when it is not numeric.
                    var sDefaultValue = this.m_enumQuickSelect.GetDescription<QuickSelect_Hours>();
                    var iDefaultValue = 0;
                    if (!int.TryParse(sDefaultValue, out iDefaultValue))
                    {
                        iDefaultValue = 2;
                    }
                    if (this.AdjustStopTime)
                    {
                        // With AdjustStopTime the range ends now and starts on the whole hour N-1
                        // hours back: N = 3 at 14:35:20 gives 12:00 to 14:35:20.
                        dtStopDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, dtStartDateTime.Hour, dtStartDateTime.Minute, dtStartDateTime.Second, 0);
                        dtStartDateTime = dtStopDateTime.AddHours(iDefaultValue * -1 + 1);
                        dtStartDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, dtStartDateTime.Hour, 0, 0, 0);
                    }
                    else
                    {
                        // Otherwise N whole hours end at the current whole hour: N = 3 at 14:35
                        // gives 11:00 to 14:00.
                        dtStopDateTime = new DateTime(dtStartDateTime.Year, dtStartDateTime.Month, dtStartDateTime.Day, dtStartDateTime.Hour, 0, 0, 0);
                        dtStartDateTime = dtStopDateTime.AddHours(iDefaultValue * -1);
                    }
                    break;
            }

            // The start never precedes the bounding window; the stop is capped by it only when
            // AdjustStopTime is off, since in that mode FormatDateTimeISO caps it at the current
            // time instead.
            if(dtStartDateTime < dtStart)
            {
                dtStartDateTime = dtStart;
            }

            if(dtStopDateTime > dtStop && !this.AdjustStopTime)
            {
                dtStopDateTime = dtStop;
            }

            this.FormatDateTimeISO(dtStartDateTime, dtStopDateTime);
            return TimeframeSection;
        }
    }
}
