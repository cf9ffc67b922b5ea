/*
 * Chooses the quick-select calculator for a timeframe settings object by its QuickSelectInterval
 * name, falling back to QuickSelectIntervalNone when the settings cannot be interpreted. Every
 * path returns a non-null instance. Every calculator receives the same settings, reference time
 * and stop-time flag.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    public class QuickSelectIntervalFactory
    {
        public static IQuickSelectInterval GetQuickSelectInterval(DefaultWebTimeFrameSectionSettings p_timeframeSectionSettings,  DateTime p_dtNow,bool p_adjustTimes)
        {
            // Set when the settings are null, the interval is empty or not an exact
            // QuickSelectInterval member name, or a Days or Weeks interval has no usable
            // QuickSelect.
            var bNone = false;

            if (p_timeframeSectionSettings == null)
            {
                bNone = true;
            }
            else if (string.IsNullOrEmpty(p_timeframeSectionSettings.QuickSelectInterval))
            {
                bNone = true;
            }
            else if (!Enum.IsDefined(typeof(QuickSelectInterval), p_timeframeSectionSettings.QuickSelectInterval))
            {
                bNone = true;
            }
            else if(p_timeframeSectionSettings.QuickSelectInterval.Equals(QuickSelectInterval.Days.ToString()) || 
                p_timeframeSectionSettings.QuickSelectInterval.Equals(QuickSelectInterval.Weeks.ToString()))
            {
                // Only Days and Weeks treat an empty QuickSelect or the text None as no selection;
                // other intervals go straight to their constructors, which throw if the
                // QuickSelect cannot be matched.
                if (string.IsNullOrEmpty(p_timeframeSectionSettings.QuickSelect) || p_timeframeSectionSettings.QuickSelect == QuickSelectInterval.None.ToString())
                {
                    bNone = true;
                }
            }

            IQuickSelectInterval bReturn = null;
            if (bNone)
            {
                bReturn =  new QuickSelectIntervalNone(p_timeframeSectionSettings, p_dtNow,p_adjustTimes);
            }
            else
            {
                // Parsing cannot fail here because the name was already checked with
                // Enum.IsDefined.
                var enumQuickInterval = (QuickSelectInterval)Enum.Parse(typeof(QuickSelectInterval), p_timeframeSectionSettings.QuickSelectInterval);
                switch (enumQuickInterval)
                {
                    case QuickSelectInterval.Current:
                        bReturn = new QuickSelectIntervalCurrent(p_timeframeSectionSettings, p_dtNow,p_adjustTimes);
                        break;
                    case QuickSelectInterval.Hours:
                        bReturn = new QuickSelectIntervalHours(p_timeframeSectionSettings, p_dtNow, p_adjustTimes);
                        break;
                    case QuickSelectInterval.Rolling_Hours:
                        bReturn = new QuickSelectIntervalRollingHours(p_timeframeSectionSettings, p_dtNow,p_adjustTimes);
                        break;
                    case QuickSelectInterval.Days:
                        bReturn = new QuickSelectIntervalDays(p_timeframeSectionSettings, p_dtNow, p_adjustTimes);
                        break;
                    case QuickSelectInterval.Weeks:
                        bReturn = new QuickSelectIntervalWeeks(p_timeframeSectionSettings, p_dtNow,p_adjustTimes);
                        break;
                    case QuickSelectInterval.Months:
                        bReturn = new QuickSelectIntervalMonths(p_timeframeSectionSettings, p_dtNow, p_adjustTimes);
                        break;
                    case QuickSelectInterval.Quarters:
                        bReturn = new QuickSelectIntervalQuarter(p_timeframeSectionSettings, p_dtNow, p_adjustTimes);
                        break;
                    // Defined intervals without their own calculator, such as None or
                    // Set_Interval, also get QuickSelectIntervalNone; bReturn is always null on
                    // entry to this branch.
                    default:
                        if (bReturn == null)
                        { 
                            bReturn = new QuickSelectIntervalNone(p_timeframeSectionSettings, p_dtNow,p_adjustTimes);
                        }
                        break;
                }
            }
            return bReturn;
        }
    }
}
