/*
 * Base for the quick-select interval calculators. The constructor captures the timeframe settings,
 * a reference time and the stop-time flag, may shift the time into a resolved zone, and reads the
 * week start and stop days. CalcQuickSelectDates is the entry point: it clears the period fields,
 * checks the settings with IsValidTimeframeSection and, only when they pass, calls the overridable
 * CalcQuickSelectIntervalDates. Overrides end by passing their range to FormatDateTimeISO, which
 * writes both ends back into the settings object they return.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    public abstract class AQuickSelectInterval :IQuickSelectInterval
    {
        public DefaultWebTimeFrameSectionSettings TimeframeSection { get; set; }
        public DateTime CurrentDateTime { get; set; }
        public string ClientTimeZoneId { get; set; }
        public int SelectedStartDay { get; set; }
        public int SelectedStopDay { get; set; }

        /// <summary>
        /// When true, FormatDateTimeISO caps the stop time at CurrentDateTime, and several
        /// subclasses build ranges that end at the current time instead of at a period boundary.
        /// </summary>
        public bool AdjustStopTime { get; set; }

        /// <summary>
        /// When the settings are null or ClientTimeZone is empty, CurrentDateTime is p_dtNow
        /// unconverted, so every preset then counts from that value.
        /// </summary>
        public AQuickSelectInterval(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow,bool p_adjustStopTimes)
        {
            this.AdjustStopTime = p_adjustStopTimes;
            this.TimeframeSection = p_timeframeSection;
            this.CurrentDateTime = p_dtNow;
            if (p_timeframeSection != null)
            {
                if (!string.IsNullOrEmpty(p_timeframeSection.ClientTimeZone))
                {
                    // The zone id is resolved from TargetTimeZone, and the DateTime part of
                    // p_dtNow converted into that zone becomes CurrentDateTime.
                    this.ClientTimeZoneId = TimeHelper.GetTimeZoneID(p_timeframeSection.TargetTimeZone);
                    this.CurrentDateTime = TimeHelper.ConvertDateTimeToTimeZoneOffset(p_dtNow, this.ClientTimeZoneId).DateTime;
                }
                // Missing start or stop days default to Sunday and Saturday; a non-empty name that
                // is not a WeekDays member makes Enum.Parse throw.
                SelectedStartDay = (int)(string.IsNullOrEmpty(p_timeframeSection.StartDay) ? WeekDays.Sunday : (WeekDays)Enum.Parse(typeof(WeekDays), p_timeframeSection.StartDay));
                SelectedStopDay = (int)(string.IsNullOrEmpty(p_timeframeSection.StopDay) ? WeekDays.Saturday : (WeekDays)Enum.Parse(typeof(WeekDays), p_timeframeSection.StopDay));
            }
        }

        
        /// <summary>
        /// Passes only when the settings exist and QuickSelectInterval is a defined member name
        /// other than None, with a non-empty QuickSelect; the name check is exact, so a lower-case
        /// value fails.
        /// </summary>
        public virtual bool IsValidTimeframeSection()
        {
            var bReturn = false;
            if (this.TimeframeSection == null)
            {
                return bReturn;
            }
            if (string.IsNullOrEmpty(this.TimeframeSection.QuickSelectInterval))
            {
                return bReturn;
            }
            if (!Enum.IsDefined(typeof(QuickSelectInterval), this.TimeframeSection.QuickSelectInterval))
            {
                return bReturn;
            }
            if (this.TimeframeSection.QuickSelectInterval == QuickSelectInterval.None.ToString())
            {
                return bReturn;
            }
            if (!string.IsNullOrEmpty(this.TimeframeSection.QuickSelectInterval))
            {
                if (string.IsNullOrEmpty(this.TimeframeSection.QuickSelect))
                {
                    return bReturn;
                }
            }
            bReturn = true;
            return bReturn;
        }


        /// <summary>
        /// Writes both ends as ISO text into the settings; with AdjustStopTime a stop later than
        /// CurrentDateTime is replaced by it, so today 00:00 to tomorrow 00:00 at 14:35 ends at
        /// 14:35.
        /// </summary>
        public void FormatDateTimeISO(DateTime p_dtStartDateTime, DateTime p_dtStopDateTime)
        {
            this.TimeframeSection.StartDateTime = TimeHelper.FormatDateTimeISO(p_dtStartDateTime);
            if(AdjustStopTime && p_dtStopDateTime > CurrentDateTime)
            {
                p_dtStopDateTime = CurrentDateTime;
            }
            this.TimeframeSection.StopDateTime = TimeHelper.FormatDateTimeISO(p_dtStopDateTime);
        }

        private void verifyTimeFrameSectionRange(DefaultWebTimeFrameSectionSettings p_timeframeSection, ref DateTime p_dtStartDateTime, ref DateTime p_dtStopDateTime)
        {
            if (p_timeframeSection.QuickSelectInterval == QuickSelectInterval.None.ToString() ||
                p_timeframeSection.QuickSelectInterval == QuickSelectInterval.Rolling_Hours.ToString() ||
                p_timeframeSection.QuickSelectInterval == QuickSelectInterval.Set_Interval.ToString())
            {
                return;
            }
            DateTime tsStart = DateTime.Parse(p_timeframeSection.StartDateTime);
            DateTime tsStop = DateTime.Parse(p_timeframeSection.StopDateTime);
            if (tsStart > p_dtStartDateTime && tsStart < p_dtStopDateTime)
            {
                p_dtStartDateTime = tsStart;
            }
            if (tsStop > p_dtStartDateTime && tsStop < p_dtStopDateTime)
            {
                p_dtStopDateTime = tsStop;
            }
         }

        public virtual DefaultWebTimeFrameSectionSettings CalcQuickSelectDates()
        {
            if(this.TimeframeSection != null)
            {
                // These are cleared before validation, so even settings that fail the check come
                // back without them.
                this.TimeframeSection.Period = null;
                this.TimeframeSection.LastNumberOfPeriod = null;
            }
            
            if (this.IsValidTimeframeSection())
            {
                return CalcQuickSelectIntervalDates();
            }
            return this.TimeframeSection;
        }

        /// <summary>
        /// The base result is null; each calculating subclass overrides this with its own range
        /// logic.
        /// </summary>
        public virtual DefaultWebTimeFrameSectionSettings CalcQuickSelectIntervalDates()
        {
            return null;
        }
    }
}
