/*
 * Turns saved time-frame settings into concrete start and stop DateTimes, converts instants
 * between system time zones, and formats durations and timestamps as text. The two
 * SetQuickDateTimeRange methods read a SavedConfigTimeFrameSettings and build one of three kinds
 * of range: a weekday span, a fixed quick-select period, or a per-period span that
 * ChangePerPeriodDates or ChangePerPeriodDatesQuickSelect computes. Both methods end by clamping
 * the stop to the supplied current time. The plain variant mostly ends a range just before
 * midnight (23:59:59 or 23:59:59.999), while the QuickSelect variant mostly ends it at the
 * following midnight. Quarter bounds come from GetQuarter, GetStartOfQuarter and three
 * end-of-quarter functions that differ only in an inclusive or next-midnight end. Zone conversions
 * resolve ids through FindCachedSystemTimeZoneById, which keeps the full system zone list in the
 * process-wide MemoryCache.Default, and NodaTime's TZDB data maps between IANA and Windows zone
 * ids.
 */
using NodaTime;
using NodaTime.TimeZones;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// Holds no instance state: every member is static or const, and the only shared mutable state
    /// is the zone list cached in g_tzCache.
    /// </summary>
    public class TimeHelper
    {
        #region MEMBERS

        /// <summary>
        /// Points at the process-wide MemoryCache.Default, so the cached zone list sits beside any
        /// other entries that code puts in the default cache, and the key below must stay distinct
        /// from theirs.
        /// </summary>
        internal static ObjectCache g_tzCache = MemoryCache.Default;
        /// <summary>
        /// One cache key under which the whole IReadOnlyCollection of system zones is stored,
        /// rather than one entry per zone.
        /// </summary>
        internal static readonly string AllTimeZonesCacheName = "AllTimeZones";
        /// <summary>
        /// 8 × 60 × 60 × 1000 = 28,800,000 ms, used as the absolute lifetime each time the zone
        /// list is loaded into the cache.
        /// </summary>
        private const int ExpirationMilliseconds = 8 * 60 * 60 * 1000;  // 8 hours
        /// <summary>
        /// Month/day with a 12-hour clock and AM/PM designator; '/' and ':' are culture
        /// placeholders, so the output shows the current culture's separators.
        /// </summary>
        public const string DEFAULT_DATETIME_CARD_FORMAT = "MM/dd hh:mm tt";
        /// <summary>
        /// Date and 24-hour time with no fraction and no offset, so the text does not say which
        /// zone it belongs to.
        /// </summary>
        public const string DEFAULT_DATETIME_ISO_FORMAT = "yyyy-MM-ddTHH:mm:ss";

        #endregion

        #region METHODS PUBLIC

        /// <summary>
        /// Sets the quick date time range.
        /// </summary>
        /// <param name="p_dtCurrentDateTime">The p_DT current date time.</param>
        /// <param name="p_startDateTime">The p_start date time.</param>
        /// <param name="p_stopDateTime">The p_stop date time.</param>
        /// <param name="p_savedConfigTimeFrameSettings">The p_saved config time frame settings.</param>
        public static void SetQuickDateTimeRange(DateTime p_dtCurrentDateTime,
            ref DateTime p_startDateTime,
            ref DateTime p_stopDateTime,
            SavedConfigTimeFrameSettings p_savedConfigTimeFrameSettings)
        {
            QuickSelect qsType = (QuickSelect)p_savedConfigTimeFrameSettings.QuickSelect;
            DateTime dtNow = p_dtCurrentDateTime;
            // Today 00:00 to tomorrow 00:00 is the range that any QuickSelect value not handled
            // below keeps, before the final clamp to now.
            DateTime startDate = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0, 0);
            DateTime stopDate = startDate.AddDays(1);

            // With no start weekday, no stop weekday and no quick select, the method falls back to
            // Today, so the weekday branch below only sees None when at least one weekday is
            // saved.
            if (p_savedConfigTimeFrameSettings.StartDay == (int)TimeFrameDays.None &&
                p_savedConfigTimeFrameSettings.StopDay == (int)TimeFrameDays.None &&
                qsType == QuickSelect.None)
            {
                qsType = QuickSelect.Today;
            }
            // A Days choice with a positive count, or any Weeks choice, is a per-period span; for
            // a weeks string of "Custom", ChangePerPeriodDates returns early and today 00:00 to
            // tomorrow 00:00 stays.
            if ((qsType == QuickSelect.Days && p_savedConfigTimeFrameSettings.QuickSelectDay > 0)
                || qsType == QuickSelect.Weeks)
            {

                QuickSelectDate qsDate = QuickSelectDate.Days;

                if (qsType == QuickSelect.Weeks)
                {
                    qsDate = QuickSelectDate.Weeks;
                }

                // QuickSelectDay is the day count, QuickSelectWeek is a string such as
                // "This_Week", "Last_Week", "Custom" or a number of weeks, and StartDay doubles as
                // the first weekday of a week.
                ChangePerPeriodDates(p_dtCurrentDateTime,
                                     qsDate,
                                     p_savedConfigTimeFrameSettings.QuickSelectDay,
                                     p_savedConfigTimeFrameSettings.QuickSelectWeek,
                                     (TimeFrameDays)p_savedConfigTimeFrameSettings.StartDay,
                                     ref startDate,
                                     ref stopDate);
            }
            else
            {
                // Weekday span, reached for None with a saved weekday or for Days with a count of
                // zero; the saved StartDay/StopDay ints are cast straight to DayOfWeek (Sunday = 0
                // to Saturday = 6).
                if (qsType == QuickSelect.None || (qsType == QuickSelect.Days && p_savedConfigTimeFrameSettings.QuickSelectDay == 0))
                {
                    DateTime? dtStartTime = p_savedConfigTimeFrameSettings.StartTime;
                    DateTime? dtEndTime = p_savedConfigTimeFrameSettings.StopTime;

                    DayOfWeek weekDayNow = dtNow.DayOfWeek;
                    // Starts as today's weekday, so an unsaved start weekday means today.
                    DayOfWeek? startDay = (DayOfWeek)weekDayNow;
                    DayOfWeek? endDay = null;

                    if (p_savedConfigTimeFrameSettings.StartDay != (int)TimeFrameDays.None)
                    {
                        startDay = (DayOfWeek)p_savedConfigTimeFrameSettings.StartDay;
                    }
                    if (p_savedConfigTimeFrameSettings.StopDay != (int)TimeFrameDays.None)
                    {
                        endDay = (DayOfWeek)p_savedConfigTimeFrameSettings.StopDay;
                    }
                    if (!startDay.HasValue)
                    {
                        startDay = endDay;
                    }
                    // With only a start weekday known, the span is that single day.
                    if (!endDay.HasValue)
                    {
                        endDay = startDay;
                    }

                    // Offset from today to the start weekday inside the current Sunday-based week;
                    // startDate keeps now's time of day until it is truncated below. Example:
                    // today Wednesday (3) with start Friday (5) gives +2.
                    int nDaysDiff = (int)startDay.Value - (int)weekDayNow;
                    startDate = dtNow.AddDays(nDaysDiff);

                    // From here nDaysDiff becomes the span length from start day to stop day: the
                    // same weekday saved as both start and stop means a full 7-day span, while a
                    // single saved weekday gives one day (0).
                    if (startDay == endDay)
                    {
                        if (p_savedConfigTimeFrameSettings.StartDay != (int)TimeFrameDays.None && p_savedConfigTimeFrameSettings.StopDay != (int)TimeFrameDays.None)
                        {
                            nDaysDiff = 7;
                        }
                        else
                        {
                            nDaysDiff = 0;
                        }
                    }
                    else if (startDay <= endDay)
                    {
                        // Start before stop in the week uses the plain difference: Monday (1) to
                        // Friday (5) is 4, so the stop lands on Friday.
                        if (endDay > DayOfWeek.Sunday)
                        {
                            nDaysDiff = (int)endDay.Value - (int)startDay.Value;
                        }
                        else
                        {
                            nDaysDiff = 7;
                        }
                    }
                    else
                    {
                        // The span wraps past Saturday: Friday (5) to Monday (1) is 7 - 5 + 1 = 3
                        // days, and with Sunday (0) as the stop it is 7 - 5 = 2.
                        if (endDay > DayOfWeek.Sunday)
                        {
                            nDaysDiff = 7 - (int)startDay.Value + (int)endDay.Value;
                        }
                        else
                        {
                            nDaysDiff = 7 - (int)startDay.Value;
                        }
                    }

                    stopDate = startDate.AddDays(nDaysDiff);

                    // A start weekday later than today would lie in the future, so the whole span
                    // moves back one week; in the Wednesday/Friday example the span starts on last
                    // Friday.
                    if (startDate > dtNow)
                    {
                        startDate = startDate.AddDays(-7);
                        stopDate = stopDate.AddDays(-7);
                    }

                    // Whole days with an inclusive end: start at 00:00:00, stop at 23:59:59 of the
                    // last span day.
                    startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0, 0);
                    stopDate = new DateTime(stopDate.Year, stopDate.Month, stopDate.Day, 23, 59, 59, 0);

                    // Saved times replace hour and minute only when both are present, so one time
                    // alone is ignored; seconds become 0.
                    if (dtStartTime.HasValue && dtEndTime.HasValue)
                    {
                        startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, dtStartTime.Value.Hour, dtStartTime.Value.Minute, 0, 0);
                        stopDate = new DateTime(stopDate.Year, stopDate.Month, stopDate.Day, dtEndTime.Value.Hour, dtEndTime.Value.Minute, 0, 0);
                    }

                    // A span that still reaches into the future, such as one that includes today,
                    // ends at the current time instead.
                    if (stopDate > dtNow)
                    {
                        stopDate = dtNow;
                    }
                }
                else if (qsType == QuickSelect.Last_Week || qsType == QuickSelect.This_Week)
                {
                    DayOfWeek dayOfWeek = dtNow.DayOfWeek;
                    // This_Week and Last_Week count from the saved StartDay, or from Sunday when
                    // none is saved.
                    DayOfWeek qsStartDay = DayOfWeek.Sunday;

                    if (p_savedConfigTimeFrameSettings.StartDay != (int)TimeFrameDays.None)
                    {
                        qsStartDay = (DayOfWeek)p_savedConfigTimeFrameSettings.StartDay;
                    }

                    startDate = dtNow;

                    // Walks back at most six days, because every weekday occurs within seven
                    // consecutive days; StartDay must be 0–6 for the loop to end.
                    while (startDate.DayOfWeek != qsStartDay)
                    {
                        startDate = startDate.AddDays(-1);
                    }

                    if (qsType == QuickSelect.Last_Week)
                    {
                        startDate = startDate.AddDays(-7);
                    }

                    // Seven days counted inclusively: the start day plus six, ending at 23:59:59,
                    // then cut to now for the running week.
                    stopDate = startDate.AddDays(6);

                    startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0, 0);
                    stopDate = new DateTime(stopDate.Year, stopDate.Month, stopDate.Day, 23, 59, 59, 0);

                    if (stopDate > dtNow)
                    {
                        stopDate = dtNow;
                    }
                }
                else if (qsType != QuickSelect.None)
                {
                    startDate = startDate.AddMilliseconds(-startDate.Millisecond);
                    stopDate = stopDate.AddMilliseconds(-stopDate.Millisecond);

                    startDate = startDate.AddMinutes(-startDate.Minute);
                    startDate = startDate.AddSeconds(-startDate.Second);

                    stopDate = stopDate.AddMinutes(-stopDate.Minute);
                    stopDate = stopDate.AddSeconds(-stopDate.Second);

                    // Unless a case below changes them, start stays at today 00:00 and stop at
                    // tomorrow 00:00. The Last_N_Days cases end at today 00:00 minus 1 ms, so they
                    // cover N whole days before today and leave today out: Last_3_Days at any time
                    // on the 10th gives the 7th 00:00 to the 9th 23:59:59.999.
                    switch (qsType)
                    {
                        case QuickSelect.Today:
                            // Tomorrow's midnight minus 1 ms is 23:59:59.999 today; the final
                            // clamp then cuts it to now.
                            stopDate = stopDate.AddMilliseconds(-1);
                            break;
                        case QuickSelect.Yesterday:
                            startDate = startDate.AddDays(-1);
                            stopDate = stopDate.AddDays(-1);
                            stopDate = stopDate.AddMilliseconds(-1);
                            break;
                        case QuickSelect.Last_2_Days:
                            startDate = startDate.AddDays(-2);
                            stopDate = stopDate.AddDays(-1);
                            stopDate = stopDate.AddMilliseconds(-1);
                            break;

                        case QuickSelect.Last_3_Days:
                            startDate = startDate.AddDays(-3);
                            stopDate = stopDate.AddDays(-1);
                            stopDate = stopDate.AddMilliseconds(-1);
                            break;

                        case QuickSelect.Last_5_Days:
                            startDate = startDate.AddDays(-5);
                            stopDate = stopDate.AddDays(-1);
                            stopDate = stopDate.AddMilliseconds(-1);
                            break;

                        case QuickSelect.Last_7_Days:
                            startDate = startDate.AddDays(-7);
                            stopDate = stopDate.AddDays(-1);
                            stopDate = stopDate.AddMilliseconds(-1);
                            break;
                        case QuickSelect.Last_10_Days:
                            startDate = startDate.AddDays(-10);
                            stopDate = stopDate.AddDays(-1);
                            stopDate = stopDate.AddMilliseconds(-1);
                            break;
                        case QuickSelect.Last_30_Days:
                            startDate = startDate.AddDays(-30);
                            stopDate = stopDate.AddDays(-1);
                            stopDate = stopDate.AddMilliseconds(-1);
                            break;
                        // Previous calendar month: AddMonths(-1) and then back to day 1, so a now
                        // in mid-March gives February 1st 00:00, and the stop is the next month's
                        // start minus one second, the last day of February at 23:59:59.
                        case QuickSelect.Last_Month:
                            startDate = startDate.AddMonths(-1);
                            startDate = startDate.AddDays(-(startDate.Day - 1));

                            stopDate = startDate.AddMonths(1);
                            stopDate = stopDate.AddSeconds(-1);
                            break;

                        // From the 1st of this month at 00:00 up to now.
                        case QuickSelect.This_Month:
                            startDate = startDate.AddDays(-(startDate.Day - 1));
                            stopDate = dtNow;
                            break;

                        // GetStartOfCurrentQuarter returns 00:00 on the first day of the quarter
                        // that contains p_dtCurrentDateTime.
                        case QuickSelect.This_Quarter:
                            startDate = GetStartOfCurrentQuarter(p_dtCurrentDateTime);
                            stopDate = dtNow;
                            break;
                        // Previous quarter with an inclusive end of 23:59:59.999 on its last day;
                        // January to March reach back to the fourth quarter of the prior year.
                        case QuickSelect.Last_Quarter:

                            startDate = GetStartOfLastQuarter(p_dtCurrentDateTime);
                            stopDate = GetEndOfLastQuarter(p_dtCurrentDateTime);
                            break;
                        // The two calendar months before the current one; the stop is the 1st of
                        // the current month at 00:00, so a now in March gives January 1st to March
                        // 1st.
                        case QuickSelect.Last_Two_Months:
                            startDate = startDate.AddMonths(-2);
                            startDate = startDate.AddDays(-(startDate.Day - 1));
                            stopDate = startDate.AddMonths(2);
                            break;
                    }
                }
            }

            // The ref parameters are only written here, so this method never reads the values the
            // caller passed in.
            p_startDateTime = startDate;
            p_stopDateTime = stopDate;

            // Final clamp: a stop later than the supplied now becomes now. The value passes
            // through DateTime.ToString and DateTime.Parse in the current culture, whose default
            // pattern has no fractional seconds, so the stored stop is truncated to whole seconds.
            if (p_dtCurrentDateTime < stopDate)
            {
                p_stopDateTime = DateTime.Parse(p_dtCurrentDateTime.ToString());
            }
        }

        /// <summary>
        /// Method AdjustStartStopTimeQuickSelect.
        /// </summary>
        /// <param name="p_dtPickerStartTime">DateTime Picker Start Time.</param>
        /// <param name="p_dtPickerStopTime">DateTime Picker Stop Time.</param>
        /// <param name="p_dtStartDateTime">DateTime Start Time.</param>
        /// <param name="p_dtStopDateTime">DateTime Stop Time.</param>
        public static void AdjustStartStopTimeQuickSelect(DateTime p_dtPickerStartTime, DateTime p_dtPickerStopTime, ref DateTime p_dtStartDateTime, ref DateTime p_dtStopDateTime)
        {
            // Joins each range date with the matching picker's time of day, including seconds and
            // milliseconds.
            DateTime dtTempStart = new DateTime(p_dtStartDateTime.Year, p_dtStartDateTime.Month, p_dtStartDateTime.Day, p_dtPickerStartTime.Hour, p_dtPickerStartTime.Minute, p_dtPickerStartTime.Second, p_dtPickerStartTime.Millisecond);
            DateTime dtTempStop = new DateTime(p_dtStopDateTime.Year, p_dtStopDateTime.Month, p_dtStopDateTime.Day, p_dtPickerStopTime.Hour, p_dtPickerStopTime.Minute, p_dtPickerStopTime.Second, p_dtPickerStopTime.Millisecond);
            DateTime dtStopDateMidNight = new DateTime(p_dtStopDateTime.Year, p_dtStopDateTime.Month, p_dtStopDateTime.Day, 0, 0, 0, 0);

            // The start only moves later: a picker time earlier than the range start's own time
            // leaves the range start as it was.
            if (p_dtStartDateTime < dtTempStart)
            {
                p_dtStartDateTime = dtTempStart;
            }
            // A stop picker at exactly 00:00:00.000 stands for the whole stop day, so the stop
            // becomes the next midnight; a stop date of the 10th gives the 11th at 00:00.
            if (dtTempStop == dtStopDateMidNight)
            {
                p_dtStopDateTime = dtTempStop.AddDays(1);
            }
            else
            {
                // Any other picker time replaces the stop's time of day, even when that moves the
                // stop earlier.
                p_dtStopDateTime = dtTempStop;
            }
        }

        /// <summary>
        /// Sets the quick date time range quick select.
        /// </summary>
        /// <param name="p_dtCurrentDateTime">The p_DT current date time.</param>
        /// <param name="p_startDateTime">The p_start date time.</param>
        /// <param name="p_stopDateTime">The p_stop date time.</param>
        /// <param name="p_savedConfigTimeFrameSettings">The p_saved config time frame settings.</param>
        public static void SetQuickDateTimeRangeQuickSelect(DateTime p_dtCurrentDateTime,
            ref DateTime p_startDateTime,
            ref DateTime p_stopDateTime,
            SavedConfigTimeFrameSettings p_savedConfigTimeFrameSettings)
        {
            // Follows the same selection flow as SetQuickDateTimeRange, but most ranges here end
            // on a midnight used as an exclusive end, and per-period spans go through
            // ChangePerPeriodDatesQuickSelect.
            QuickSelect qsType = (QuickSelect)p_savedConfigTimeFrameSettings.QuickSelect;
            DateTime dtNow = p_dtCurrentDateTime;
            DateTime startDate = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0, 0);
            DateTime stopDate = startDate.AddDays(1);

            // As in the plain variant, a setting with nothing saved means Today.
            if (p_savedConfigTimeFrameSettings.StartDay == (int)TimeFrameDays.None &&
                p_savedConfigTimeFrameSettings.StopDay == (int)TimeFrameDays.None &&
                qsType == QuickSelect.None)
            {
                qsType = QuickSelect.Today;
            }
            if ((qsType == QuickSelect.Days && p_savedConfigTimeFrameSettings.QuickSelectDay > 0)
                || qsType == QuickSelect.Weeks)
            {

                QuickSelectDate qsDate = QuickSelectDate.Days;

                if (qsType == QuickSelect.Weeks)
                {
                    qsDate = QuickSelectDate.Weeks;
                }

                // Exclusive-end counterpart of ChangePerPeriodDates; the same early return for
                // "Custom" leaves today 00:00 to tomorrow 00:00.
                ChangePerPeriodDatesQuickSelect(p_dtCurrentDateTime,
                                     qsDate,
                                     p_savedConfigTimeFrameSettings.QuickSelectDay,
                                     p_savedConfigTimeFrameSettings.QuickSelectWeek,
                                     (TimeFrameDays)p_savedConfigTimeFrameSettings.StartDay,
                                     ref startDate,
                                     ref stopDate);
            }
            else
            {
                if (qsType == QuickSelect.None || (qsType == QuickSelect.Days && p_savedConfigTimeFrameSettings.QuickSelectDay == 0))
                {
                    DateTime? dtStartTime = p_savedConfigTimeFrameSettings.StartTime;
                    DateTime? dtEndTime = p_savedConfigTimeFrameSettings.StopTime;

                    DayOfWeek weekDayNow = dtNow.DayOfWeek;
                    // Unlike SetQuickDateTimeRange, an unsaved start weekday stays null here and
                    // takes the stop weekday instead of today's; with neither saved it is today's.
                    DayOfWeek? startDay = null;
                    DayOfWeek? endDay = null;

                    if (p_savedConfigTimeFrameSettings.StartDay != (int)TimeFrameDays.None)
                    {
                        startDay = (DayOfWeek)p_savedConfigTimeFrameSettings.StartDay;
                    }
                    if (p_savedConfigTimeFrameSettings.StopDay != (int)TimeFrameDays.None)
                    {
                        endDay = (DayOfWeek)p_savedConfigTimeFrameSettings.StopDay;
                    }
                    if (!startDay.HasValue)
                    {
                        startDay = endDay ?? weekDayNow;
                    }
                    if (!endDay.HasValue)
                    {
                        endDay = startDay;
                    }

                    // Uses the same weekday arithmetic as the plain variant; startDate keeps now's
                    // time of day unless the block below truncates it.
                    int nDaysDiff = (int)startDay.Value - (int)weekDayNow;
                    startDate = dtNow.AddDays(nDaysDiff);

                    // Span lengths are computed exactly as in SetQuickDateTimeRange.
                    if (startDay == endDay)
                    {
                        if (p_savedConfigTimeFrameSettings.StartDay != (int)TimeFrameDays.None && p_savedConfigTimeFrameSettings.StopDay != (int)TimeFrameDays.None)
                        {
                            nDaysDiff = 7;
                        }
                        else
                        {
                            nDaysDiff = 0;
                        }
                    }
                    else if (startDay <= endDay)
                    {
                        if (endDay > DayOfWeek.Sunday)
                        {
                            nDaysDiff = (int)endDay.Value - (int)startDay.Value;
                        }
                        else
                        {
                            nDaysDiff = 7;
                        }
                    }
                    else
                    {
                        if (endDay > DayOfWeek.Sunday)
                        {
                            nDaysDiff = 7 - (int)startDay.Value + (int)endDay.Value;
                        }
                        else
                        {
                            nDaysDiff = 7 - (int)startDay.Value;
                        }
                    }
                    // The span is rebuilt only for Days with a zero count, or for None when the
                    // caller passed DateTime.MinValue as the start. Otherwise startDate stays at
                    // now shifted to the start weekday, keeping its time of day, stopDate stays at
                    // tomorrow's midnight, and both go straight to the clamp below.
                    if (qsType != QuickSelect.None || p_startDateTime == DateTime.MinValue)
                    {
                        stopDate = startDate.AddDays(nDaysDiff);

                        if (startDate > dtNow)
                        {
                            startDate = startDate.AddDays(-7);
                            stopDate = stopDate.AddDays(-7);
                        }

                        startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0, 0);
                        // The stop becomes the midnight after the last span day, so a
                        // Monday-to-Friday span ends on Saturday at 00:00.
                        stopDate = new DateTime(stopDate.Year, stopDate.Month, stopDate.Day, 0, 0, 0, 0);
                        stopDate = stopDate.AddDays(1);

                        // With both saved times present, the stop's hour and minute are applied to
                        // that following day, not to the last span day.
                        if (dtStartTime.HasValue && dtEndTime.HasValue)
                        {
                            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, dtStartTime.Value.Hour, dtStartTime.Value.Minute, 0, 0);
                            stopDate = new DateTime(stopDate.Year, stopDate.Month, stopDate.Day, dtEndTime.Value.Hour, dtEndTime.Value.Minute, 0, 0);
                        }
                    }

                    if (stopDate > dtNow)
                    {
                        stopDate = dtNow;
                    }
                }
                else if (qsType == QuickSelect.Last_Week || qsType == QuickSelect.This_Week)
                {
                    DayOfWeek dayOfWeek = dtNow.DayOfWeek;
                    DayOfWeek qsStartDay = DayOfWeek.Sunday;

                    if (p_savedConfigTimeFrameSettings.StartDay != (int)TimeFrameDays.None)
                    {
                        qsStartDay = (DayOfWeek)p_savedConfigTimeFrameSettings.StartDay;
                    }

                    startDate = dtNow;

                    while (startDate.DayOfWeek != qsStartDay)
                    {
                        startDate = startDate.AddDays(-1);
                    }

                    if (qsType == QuickSelect.Last_Week)
                    {
                        startDate = startDate.AddDays(-7);
                    }

                    stopDate = startDate.AddDays(6);

                    startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0, 0);
                    stopDate = new DateTime(stopDate.Year, stopDate.Month, stopDate.Day, 0, 0, 0, 0);
                    // Seven whole days ending at the midnight after the sixth day, which is the
                    // next week's first weekday at 00:00; for This_Week the stop is then cut to
                    // now.
                    stopDate = stopDate.AddDays(1);

                    if (stopDate > dtNow)
                    {
                        stopDate = dtNow;
                    }
                }
                else if (qsType != QuickSelect.None)
                {
                    startDate = startDate.AddMilliseconds(-startDate.Millisecond);
                    stopDate = stopDate.AddMilliseconds(-stopDate.Millisecond);

                    startDate = startDate.AddMinutes(-startDate.Minute);
                    startDate = startDate.AddSeconds(-startDate.Second);

                    stopDate = stopDate.AddMinutes(-stopDate.Minute);
                    stopDate = stopDate.AddSeconds(-stopDate.Second);

                    // The day-count cases end at today 00:00 with no millisecond subtracted, so
                    // Last_3_Days on the 10th gives the 7th 00:00 to the 10th 00:00, and Yesterday
                    // ends at today 00:00.
                    switch (qsType)
                    {
                        case QuickSelect.Today:
                            // Today keeps the inclusive 23:59:59.999 end even in this variant.
                            stopDate = stopDate.AddMilliseconds(-1);
                            break;
                        case QuickSelect.Yesterday:
                            startDate = startDate.AddDays(-1);
                            stopDate = stopDate.AddDays(-1);
                            break;
                        case QuickSelect.Last_2_Days:
                            startDate = startDate.AddDays(-2);
                            stopDate = stopDate.AddDays(-1);
                            break;

                        case QuickSelect.Last_3_Days:
                            startDate = startDate.AddDays(-3);
                            stopDate = stopDate.AddDays(-1);
                            break;

                        case QuickSelect.Last_5_Days:
                            startDate = startDate.AddDays(-5);
                            stopDate = stopDate.AddDays(-1);
                            break;

                        case QuickSelect.Last_7_Days:
                            startDate = startDate.AddDays(-7);
                            stopDate = stopDate.AddDays(-1);
                            break;
                        case QuickSelect.Last_10_Days:
                            startDate = startDate.AddDays(-10);
                            stopDate = stopDate.AddDays(-1);
                            break;
                        case QuickSelect.Last_30_Days:
                            startDate = startDate.AddDays(-30);
                            stopDate = stopDate.AddDays(-1);
                            break;
                        // Previous month up to the 1st of the current month at 00:00, with no
                        // second subtracted.
                        case QuickSelect.Last_Month:
                            startDate = startDate.AddMonths(-1);
                            startDate = startDate.AddDays(-(startDate.Day - 1));

                            stopDate = startDate.AddMonths(1);
                            break;

                        case QuickSelect.This_Month:
                            startDate = startDate.AddDays(-(startDate.Day - 1));
                            stopDate = dtNow;
                            break;

                        case QuickSelect.This_Quarter:
                            startDate = GetStartOfCurrentQuarter(p_dtCurrentDateTime);
                            stopDate = dtNow;
                            break;
                        case QuickSelect.Last_Quarter:

                            startDate = GetStartOfLastQuarter(p_dtCurrentDateTime);
                            // The last quarter ends at 00:00 on the first day of the following
                            // quarter, through GetEndOfLastQuarterDataDisplay.
                            stopDate = GetEndOfLastQuarterDataDisplay(p_dtCurrentDateTime);
                            break;
                        case QuickSelect.Last_Two_Months:
                            startDate = startDate.AddMonths(-2);
                            startDate = startDate.AddDays(-(startDate.Day - 1));
                            stopDate = startDate.AddMonths(2);
                            break;
                    }
                }
            }

            // Unlike the plain variant, this method read p_startDateTime earlier (the
            // DateTime.MinValue check) before overwriting it here.
            p_startDateTime = startDate;
            p_stopDateTime = stopDate;

            // Same whole-second clamp to the supplied now as in the plain variant.
            if (p_dtCurrentDateTime < stopDate)
            {
                p_stopDateTime = DateTime.Parse(p_dtCurrentDateTime.ToString());
            }
        }

        /// <summary>
        /// Maps an IANA id to a Windows id; an id with no match gives an empty string, and only an
        /// exception from the lookup (a null id makes string.Contains throw) falls back to the
        /// machine's local zone id.
        /// </summary>
        public static string GetTimeZoneID(string p_timeZone)
        {
            try
            {
                return GetTzdbWindowsMappingTZ(p_timeZone);
            }
            catch
            {
                return GetLocalTimeZoneId();
            }
        }

        /// <summary>
        /// Gets the start of the client's current day, converted to the equipment time zone.
        /// </summary>
        /// <param name="p_clientDateTimeOffset">The client date time offset.</param>
        /// <param name="p_clientTimeZoneId">The client time zone id.</param>
        /// <param name="p_equipmentTimeZoneId">The equipment time zone id.</param>
        /// <returns>DateTimeOffset.</returns>
        public static DateTimeOffset GetCurrentStartTimeOfTheDay(DateTimeOffset p_clientDateTimeOffset, string p_clientTimeZoneId, string p_equipmentTimeZoneId)
        {
            // The wall-clock date of the client value, so the start of day is the client's own
            // calendar date.
            DateTime clientDateTime = p_clientDateTimeOffset.DateTime;
            clientDateTime = clientDateTime.Date;
            // Round trip through a culture-formatted string; the value is already at 00:00:00, so
            // no precision is lost.
            DateTime startOfDay = DateTime.Parse(clientDateTime.ToString());
            // The client zone's offset at that local midnight, as text such as "+02:00" or
            // "-05:00", so whatever DST is in effect that day is used; an id missing from the
            // cached zone list makes the lookup return null and the call throw.
            string clientOffset = GetOffsetFromTimeZoneId(p_clientTimeZoneId, startOfDay);
            // Appends the offset to the date text, parses the result as a DateTimeOffset and
            // expresses that instant in the equipment zone: client midnight at +02:00 shown in a
            // +00:00 equipment zone is 22:00 of the previous day.
            return ConvertDateTimeOffsetToTimeZoneId(DateTimeOffset.Parse(startOfDay.ToString() + " " + clientOffset), p_equipmentTimeZoneId);
        }

        /// <summary>
        /// Gets the current date time in the given time zone.
        /// </summary>
        /// <param name="p_timeZoneId">The time zone id.</param>
        /// <returns>DateTimeOffset.</returns>
        public static DateTimeOffset GetNowForTimeZone(string p_timeZoneId)
        {
            // DateTimeOffset.Now carries the machine's local offset, so the machine's own zone is
            // the conversion source.
            string localTimeZoneId = TimeZoneInfo.Local.Id;
            return ConvertToDateTimeOffset(DateTimeOffset.Now, localTimeZoneId, p_timeZoneId);
        }

        /// <summary>
        /// Converts the date time to mid night.
        /// </summary>
        /// <param name="p_currentDateTime">The p_current date time.</param>
        /// <returns>DateTime.</returns>
        public static DateTime ConvertDateTimeToMidNight(DateTime p_currentDateTime)
        {
            // No Kind is passed, so the result's Kind is Unspecified; milliseconds and smaller
            // parts are dropped along with the time.
            return new DateTime(p_currentDateTime.Year, p_currentDateTime.Month, p_currentDateTime.Day, 0, 0, 0);
        }

        /// <summary>
        /// Determines whether [is date time even hour] [the specified p_dt date date].
        /// </summary>
        /// <param name="p_dtDateDate">The p_dt date date.</param>
        /// <returns><c>true</c> if [is date time even hour] [the specified p_dt date date]; otherwise, <c>false</c>.</returns>
        public static bool IsDateTimeEvenHour(DateTime p_dtDateDate)
        {
            // Only the minute is checked, so 10:00:45 counts as on the hour.
            return p_dtDateDate.Minute == 0;
        }

        /// <summary>
        /// Gets the next closer hour.
        /// </summary>
        /// <param name="p_dtDateTime">The p_dt date time.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetNextCloserHour(DateTime p_dtDateTime)
        {
            // Seconds to the next full hour, counted from the minute only: 10:15:40 adds 45 × 60 =
            // 2700 s to reach 11:00:40, then seconds and milliseconds are cut to give 11:00:00. An
            // input already at minute 0 moves a whole hour forward. Kind is kept.
            int nSecond = (60 - (p_dtDateTime.Minute)) * 60;
            p_dtDateTime = p_dtDateTime.AddSeconds(nSecond);
            return new DateTime(p_dtDateTime.Year, p_dtDateTime.Month, p_dtDateTime.Day, p_dtDateTime.Hour, p_dtDateTime.Minute, 0, p_dtDateTime.Kind);
        }

        /// <summary>
        /// Gets the convert toO clock current hour.
        /// </summary>
        /// <param name="p_dtDateTime">The p_dt date time.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetConvertToOclockCurrentHour(DateTime p_dtDateTime)
        {
            // Truncates to the start of the current hour and keeps Kind: 10:59:59 becomes
            // 10:00:00.
            return new DateTime(p_dtDateTime.Year, p_dtDateTime.Month, p_dtDateTime.Day, p_dtDateTime.Hour, 0, 0, p_dtDateTime.Kind);
        }

        /// <summary>
        /// Gets the days from date range.
        /// </summary>
        /// <param name="pdtStart">The PDT start.</param>
        /// <param name="pdtStop">The PDT stop.</param>
        /// <returns>System.Int32.</returns>
        public static int GetDaysFromDateRange(DateTime pdtStart, DateTime pdtStop)
        {
            // Whole days only, truncated toward zero: 1 day 23 hours gives 1, and a stop before
            // the start gives zero or a negative count.
            return pdtStop.Subtract(pdtStart).Days;
        }

        /// <summary>
        /// Gets the total hours from date range.
        /// </summary>
        /// <param name="p_startTime">The p_start time.</param>
        /// <param name="p_stopTime">The p_stop time.</param>
        /// <returns>System.Double.</returns>
        public static double GetTotalHoursFromDateRange(DateTimeOffset p_startTime, DateTimeOffset p_stopTime)
        {
            // DateTimeOffset subtraction compares instants, so different offsets are taken into
            // account: 10:00 +02:00 to 10:00 +00:00 is 2 hours.
            return p_stopTime.Subtract(p_startTime).TotalHours;
        }

        /// <summary>
        /// Gets the total hours from date range.
        /// </summary>
        /// <param name="p_startTime">The p_start time.</param>
        /// <param name="p_stopTime">The p_stop time.</param>
        /// <returns>System.Double.</returns>
        public static double GetTotalHoursFromDateRange(DateTime p_startTime, DateTime p_stopTime)
        {
            // DateTime subtraction compares ticks only and ignores Kind and time zones, so a DST
            // change inside the range has no effect on the result.
            return p_stopTime.Subtract(p_startTime).TotalHours;
        }

        /// <summary>
        /// Calcs the days from start stop day.
        /// </summary>
        /// <param name="startWeekDay">The start week day.</param>
        /// <param name="stopWeekDay">The stop week day.</param>
        /// <returns>System.Int32.</returns>
        public static int CalcDaysFromStartStopDay(int startWeekDay, int stopWeekDay)
        {
            // Counts weekdays inclusively, with Sunday = 0. Equal weekdays mean a full 7-day week,
            // Monday (1) to Friday (5) gives 5, and a wrapping Friday (5) to Monday (1) gives 7 -
            // 5 + 1 + 1 = 4. Each count is one more than the span the quick-range methods add to a
            // start date.
            int nDays = 0;
            if (startWeekDay == stopWeekDay)
            {
                nDays = 7;
            }
            else if (startWeekDay <= stopWeekDay)
            {
                if (stopWeekDay > 0)
                {
                    nDays = stopWeekDay - startWeekDay + 1;
                }
                else
                {
                    nDays = 7;
                }
            }
            else
            {
                if (stopWeekDay > 0)
                {
                    nDays = 7 - startWeekDay + stopWeekDay + 1;
                }
                else
                {
                    // A Sunday (0) stop counts from the start through Saturday and then Sunday:
                    // Friday to Sunday gives 7 - 5 + 1 = 3.
                    nDays = 7 - startWeekDay + 1;
                }
            }
            return nDays;
        }

        /// <summary>
        /// Sets the start stop date by current week day.
        /// </summary>
        /// <param name="p_startDateTime">The p_start date time.</param>
        /// <param name="p_stopDateTime">The p_stop date time.</param>
        /// <param name="p_selectedStartDay">The p_selected start day.</param>
        public static void SetStartStopDateByCurrentWeekDay(ref DateTime p_startDateTime, ref DateTime p_stopDateTime, int p_selectedStartDay)
        {
            // The int is cast straight to DayOfWeek, so it must be 0 (Sunday) to 6 (Saturday) for
            // the walk below to end.
            DayOfWeek startDay = (DayOfWeek)p_selectedStartDay;
            DateTime startDateTimeWeek = p_startDateTime;
            DateTime stopDateTimeWeek = p_stopDateTime;

            // Moves the start back to the most recent selected weekday on or before its own date,
            // at most six steps.
            while (startDateTimeWeek.DayOfWeek != startDay)
            {
                startDateTimeWeek = startDateTimeWeek.AddDays(-1);
            }

            startDateTimeWeek = new DateTime(startDateTimeWeek.Year, startDateTimeWeek.Month, startDateTimeWeek.Day, 0, 0, 0, 0);
            stopDateTimeWeek = new DateTime(stopDateTimeWeek.Year, stopDateTimeWeek.Month, stopDateTimeWeek.Day, 0, 0, 0, 0);
            // The stop becomes the midnight after its own date, an exclusive end that includes the
            // whole stop day; the incoming stop's time of day is discarded.
            stopDateTimeWeek = stopDateTimeWeek.AddDays(1);

            p_startDateTime = startDateTimeWeek;
            p_stopDateTime = stopDateTimeWeek;
        }

        /// <summary>
        /// Sets the start stop date for this week.
        /// </summary>
        /// <param name="p_startDateTime">The p_start date time.</param>
        /// <param name="p_stopDateTime">The p_stop date time.</param>
        /// <param name="p_selectedStartDay">The p_selected start day.</param>
        /// <param name="p_selectedStopDay">The p_selected stop day.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="stopTime">The stop time.</param>
        /// <param name="p_currentDateTime">The p_current date time.</param>
        public static void SetStartStopDateForThisWeek(ref DateTime p_startDateTime,
                                                       ref DateTime p_stopDateTime,
                                                       int p_selectedStartDay,
                                                       int p_selectedStopDay,
                                                       DateTime startTime,
                                                       DateTime stopTime,
                                                       DateTime p_currentDateTime,
                                                       bool p_adjustStopTime = false)
        {
            // The weekday ints map to DayOfWeek with Sunday = 0; only the hour and minute of
            // startTime and stopTime are used.
            DayOfWeek startDay = (DayOfWeek)p_selectedStartDay;
            DayOfWeek stopDay = (DayOfWeek)p_selectedStopDay;

            int nStartHour = startTime.Hour;
            int nStartMinte = startTime.Minute;

            int nEndHour = stopTime.Hour;
            int nEndMinute = stopTime.Minute;

            DateTime startDateTimeWeek = p_startDateTime;
            DateTime stopDateTimeWeek = p_stopDateTime;

            // The start moves back to the selected start weekday on or before the date of
            // p_startDateTime.
            while (startDateTimeWeek.DayOfWeek != startDay)
            {
                startDateTimeWeek = startDateTimeWeek.AddDays(-1);
            }

            startDateTimeWeek = new DateTime(startDateTimeWeek.Year, startDateTimeWeek.Month, startDateTimeWeek.Day, nStartHour, nStartMinte, 0, 0);
            // The stop begins on the start day itself at the end time and then walks forward to
            // the stop weekday, so it lands 0 to 6 days after the start.
            stopDateTimeWeek = new DateTime(startDateTimeWeek.Year, startDateTimeWeek.Month, startDateTimeWeek.Day, nEndHour, nEndMinute, 0, 0);

            while (stopDateTimeWeek.DayOfWeek != stopDay)
            {
                stopDateTimeWeek = stopDateTimeWeek.AddDays(1);
            }

            // A stop that is still later than p_currentDateTime gets pulled back.
            if (stopDateTimeWeek > p_currentDateTime)
            {
                // Compares day-of-month numbers only. On a different day the stop becomes the
                // current moment (with p_adjustStopTime) or today's date at the end time, and the
                // end time is set to zero so the day-adding step below applies unless
                // p_adjustStopTime is set.
                if (stopDateTimeWeek.Day != p_currentDateTime.Day)
                {
                    if (p_adjustStopTime)
                    {
                        stopDateTimeWeek = p_currentDateTime;
                    }
                    else
                    {
                        stopDateTimeWeek = new DateTime(p_currentDateTime.Year, p_currentDateTime.Month, p_currentDateTime.Day, nEndHour, nEndMinute, 0, 0);
                    }

                    nEndHour = 0;
                    nEndMinute = 0;
                }
                else
                {
                    stopDateTimeWeek = new DateTime(stopDateTimeWeek.Year, stopDateTimeWeek.Month, stopDateTimeWeek.Day, nEndHour, nEndMinute, 0, 0);
                }
            }
            else
            {
                stopDateTimeWeek = new DateTime(stopDateTimeWeek.Year, stopDateTimeWeek.Month, stopDateTimeWeek.Day, nEndHour, nEndMinute, 0, 0);
            }

            // Without p_adjustStopTime, an end time of 00:00, or the zeroing above, adds one day,
            // so midnight means the end of the stop day: a Friday stop at 00:00 becomes Saturday
            // 00:00.
            if (nEndHour == 0 && nEndMinute == 0 && !p_adjustStopTime)
            {
                stopDateTimeWeek = stopDateTimeWeek.AddDays(1);
            }

            p_startDateTime = startDateTimeWeek;
            p_stopDateTime = stopDateTimeWeek;
        }

        /// <summary>
        /// Sets the start date last week.
        /// </summary>
        /// <param name="p_startDateTime">The p_start date time.</param>
        /// <param name="p_stopDateTime">The p_stop date time.</param>
        /// <param name="p_selectedStartDay">The p_selected start day.</param>
        /// <param name="p_selectedStopDay">The p_selected stop day.</param>
        /// <param name="p_startTime">The p_start time.</param>
        /// <param name="p_stopTime">The p_stop time.</param>
        /// <param name="p_currentDateTime">The p_current date time.</param>
        public static void SetStartDateLastWeek(ref DateTime p_startDateTime, ref DateTime p_stopDateTime, int p_selectedStartDay, int p_selectedStopDay, DateTime p_startTime, DateTime p_stopTime, DateTime p_currentDateTime)
        {
            DayOfWeek startDay = (DayOfWeek)p_selectedStartDay;
            DayOfWeek stopDay = (DayOfWeek)p_selectedStopDay;

            int nStartHour = p_startTime.Hour;
            int nStartMinte = p_startTime.Minute;

            int nEndHour = p_stopTime.Hour;
            int nEndMinute = p_stopTime.Minute;

            DateTime startDateTimeWeek = p_startDateTime;

            // First goes back to the Saturday on or before p_startDateTime, staying put if it is
            // already a Saturday; that Saturday closes the Sunday-to-Saturday week the range is
            // taken from.
            while (startDateTimeWeek.DayOfWeek != DayOfWeek.Saturday)
            {
                startDateTimeWeek = startDateTimeWeek.AddDays(-1);
            }

            DateTime stopDateTimeWeek = p_stopDateTime;

            // Then goes back to the chosen start weekday within that week: from Wednesday the 10th
            // it reaches Saturday the 6th, and a Monday start weekday gives the 1st.
            while (startDateTimeWeek.DayOfWeek != startDay)
            {
                startDateTimeWeek = startDateTimeWeek.AddDays(-1);
            }

            startDateTimeWeek = new DateTime(startDateTimeWeek.Year, startDateTimeWeek.Month, startDateTimeWeek.Day, nStartHour, nStartMinte, 0, 0);
            // The start is copied through a current-culture string round trip; it has no seconds
            // or fraction, so nothing is lost.
            stopDateTimeWeek = DateTime.Parse(startDateTimeWeek.ToString());

            // The stop walks forward from the start day to the stop weekday, 0 to 6 days later, so
            // a stop weekday before the start weekday lands in the following week.
            while (stopDateTimeWeek.DayOfWeek != stopDay)
            {
                stopDateTimeWeek = stopDateTimeWeek.AddDays(1);
            }

            stopDateTimeWeek = new DateTime(stopDateTimeWeek.Year, stopDateTimeWeek.Month, stopDateTimeWeek.Day, nEndHour, nEndMinute, 0, 0);

            // An end time of exactly 00:00 means the whole stop day, so the stop moves to the next
            // midnight.
            if (nEndHour == 0 && nEndMinute == 0)
            {
                stopDateTimeWeek = stopDateTimeWeek.AddDays(1);
            }

            p_startDateTime = startDateTimeWeek;
            p_stopDateTime = stopDateTimeWeek;
        }

        /// <summary>
        /// Gets the current month start day.
        /// </summary>
        /// <param name="p_startDateTime">The p_start date time.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetCurrentMonthStartDay(DateTime p_startDateTime)
        {
            // First day of the month at 00:00, with Kind Unspecified.
            p_startDateTime = new DateTime(p_startDateTime.Year, p_startDateTime.Month, 1, 0, 0, 0, 0);
            return p_startDateTime;
        }

        /// <summary>
        /// Gets the current year start date.
        /// </summary>
        /// <param name="p_startDateTime">The p_start date time.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetCurrentYearStartDate(DateTime p_startDateTime)
        {
            // January 1st of the same year at 00:00.
            p_startDateTime = new DateTime(p_startDateTime.Year, 1, 1, 0, 0, 0, 0);
            return p_startDateTime;
        }

        /// <summary>
        /// Adjuts the start stop times.
        /// </summary>
        /// <param name="p_timeframeSection">The p_timeframe section.</param>
        /// <param name="p_startDateTime">The p_start date time.</param>
        /// <param name="p_stopDateTime">The p_stop date time.</param>
        public static void AdjutStartStopTimes(DefaultWebTimeFrameSectionSettings p_timeframeSection, ref DateTime p_startDateTime, ref DateTime p_stopDateTime)
        {
            // Both section strings are parsed in the current culture, and a null or unparseable
            // string throws from DateTime.Parse; only their time of day is used.
            DateTime startTime = DateTime.Parse(p_timeframeSection.StartDateTime);
            DateTime stopTime = DateTime.Parse(p_timeframeSection.StopDateTime);

            // A section start of exactly 00:00 keeps the start as given; any other time replaces
            // its hour and minute and sets seconds to 0.
            if (startTime.Hour != 0 || startTime.Minute != 0)
            {
                p_startDateTime = new DateTime(p_startDateTime.Year, p_startDateTime.Month, p_startDateTime.Day, startTime.Hour, startTime.Minute, 0);
            }

            // For a stop time other than midnight, one tick is removed first, so an exclusive
            // midnight stop moves onto the previous day before the time is applied: a stop of the
            // 11th 00:00 with 17:30 becomes the 10th 17:30:00. Unlike the start, the stop keeps
            // the section's seconds.
            if (stopTime.Hour != 0 || stopTime.Minute != 0)
            {
                p_stopDateTime = p_stopDateTime.AddTicks(-1);
                p_stopDateTime = new DateTime(p_stopDateTime.Year, p_stopDateTime.Month, p_stopDateTime.Day, stopTime.Hour, stopTime.Minute, stopTime.Second);
            }
        }

        /// <summary>
        /// Gets the equipment time zone dictionary.
        /// </summary>
        /// <param name="lstPlant">The LST plant.</param>
        /// <param name="lstEquipment">The LST equipment.</param>
        /// <returns>Dictionary&lt;System.Int32, System.String&gt;.</returns>
        public static Dictionary<int, string> GetEquipmentTimeZoneDictionary(List<Plant> lstPlant, List<Equipment> lstEquipment)
        {
            Dictionary<int, string> returnValueDictionary = new Dictionary<int, string>();
            // A null or empty list gives an empty dictionary, never null.
            if (lstPlant == null ||
                lstPlant.Count == 0)
            {
                return returnValueDictionary;
            }

            if (lstEquipment == null ||
                lstEquipment.Count == 0)
            {
                return returnValueDictionary;
            }

            // Equipment whose PlantId matches no plant is left out; with several matching plants,
            // the first one's TimeZone is used. A repeated EquipmentId makes Dictionary.Add throw
            // ArgumentException.
            foreach (Equipment equipment in lstEquipment)
            {
                var plant = (from d in lstPlant
                              where d.PlantId == equipment.PlantId
                              select d).FirstOrDefault();

                if (plant != null)
                {
                    returnValueDictionary.Add(equipment.EquipmentId, plant.TimeZone);
                }
            }

            return returnValueDictionary;
        }

        /// <summary>
        /// Determines whether [is valid timeframe range] [the specified p_filter settings].
        /// </summary>
        /// <param name="p_filterSettings">The p_filter settings.</param>
        /// <returns><c>true</c> if [is valid timeframe range] [the specified p_filter settings]; otherwise, <c>false</c>.</returns>
        public static bool IsValidTimeframeRange(DefaultFilterWebSettings p_filterSettings)
        {
            bool isValidTimeFrame = true;

            if (p_filterSettings == null)
            {
                return false;
            }

            // At least one of the shift and timeframe sections must be present; a shift section on
            // its own passes with no further checks.
            if (p_filterSettings.ShiftSection == null && p_filterSettings.TimeFrameSection == null)
            {
                return false;
            }



            if (p_filterSettings.TimeFrameSection != null)
            {
                // A timeframe section needs both a start string and a stop string.
                if (string.IsNullOrEmpty(p_filterSettings.TimeFrameSection.StartDateTime) ||
            string.IsNullOrEmpty(p_filterSettings.TimeFrameSection.StopDateTime))
                {
                    return false;
                }
            }

            // When shift filters are set together with a timeframe, equal start and stop are
            // accepted (<=); DateTime.Parse throws on text it cannot read.
            if (p_filterSettings.ShiftSection != null && p_filterSettings.TimeFrameSection != null)
            {
                if (!string.IsNullOrEmpty(p_filterSettings.ShiftSection.ShiftIdsFilter) ||
                !string.IsNullOrEmpty(p_filterSettings.ShiftSection.ShiftMappingFilter))
                {
                    isValidTimeFrame = DateTime.Parse((p_filterSettings.TimeFrameSection.StartDateTime)) <= DateTime.Parse(p_filterSettings.TimeFrameSection.StopDateTime);
                    return isValidTimeFrame;
                }
            }

            if (p_filterSettings.TimeFrameSection != null)
            {
                // Custom ranges (no interval, None, or "CUSTOM" in any letter case) need the start
                // strictly before the stop; any other quick-select interval passes without
                // comparing the two strings.
                if (string.IsNullOrEmpty(p_filterSettings.TimeFrameSection.QuickSelectInterval) ||
                    p_filterSettings.TimeFrameSection.QuickSelectInterval == QuickSelectInterval.None.ToString() ||
                    p_filterSettings.TimeFrameSection.QuickSelectInterval.ToUpperInvariant().Equals("CUSTOM"))
                {
                    isValidTimeFrame = DateTime.Parse((p_filterSettings.TimeFrameSection.StartDateTime)) < DateTime.Parse(p_filterSettings.TimeFrameSection.StopDateTime);
                }
            }

            return isValidTimeFrame;
        }

        /// <summary>
        /// Subtracts the one tick.
        /// </summary>
        /// <param name="p_dateTime">The DateTime.</param>
        /// <returns>DateTime.</returns>
        public static DateTime SubstractOneTick(DateTime p_dateTime)
        {
            // One tick is 100 ns, so an exclusive midnight becomes 23:59:59.9999999 of the
            // previous day.
            p_dateTime = p_dateTime.AddTicks(-1);
            return p_dateTime;
        }

        /// <summary>
        /// Formats the duration to HRS min.
        /// </summary>
        /// <param name="p_durationInSeconds">The p_duration in seconds.</param>
        /// <returns>String.</returns>
        public static String FormatDurationToHrsMin(double p_durationInSeconds)
        {
            // Hours include whole days, so they can go past 24, and seconds are dropped, not
            // rounded: 90061 s (1 day, 1 h, 1 min, 1 s) gives "25:01".
            TimeSpan currentTimeSpan = TimeSpan.FromSeconds(p_durationInSeconds);
            int nHour = currentTimeSpan.Hours;
            if (currentTimeSpan.Days > 0)
            {
                nHour = currentTimeSpan.Hours + (currentTimeSpan.Days * 24);
            }
            return String.Format("{0:D2}:{1:D2}", nHour, currentTimeSpan.Minutes);
        }

        /// <summary>
        /// Converts the date time offset to time zone id.
        /// </summary>
        /// <param name="p_dateTimeOffset">The p_date time offset.</param>
        /// <param name="p_targetTimeZoneId">The p_target time zone id.</param>
        /// <returns>DateTimeOffset.</returns>
        public static DateTimeOffset ConvertDateTimeOffsetToTimeZoneId(DateTimeOffset p_dateTimeOffset, string p_targetTimeZoneId)
        {
            // Uses FindSystemTimeZoneById directly rather than the cached list, so an unknown id
            // throws TimeZoneNotFoundException; the result is the same instant carrying the target
            // zone's offset.
            return TimeZoneInfo.ConvertTime(p_dateTimeOffset, TimeZoneInfo.FindSystemTimeZoneById(p_targetTimeZoneId));
        }

        /// <summary>
        /// Converts the date time to time zone offset.
        /// </summary>
        /// <param name="currentDateTime">The value.</param>
        /// <param name="targetTimeZoneId">Target time zone id.</param>
        /// <returns>DateTimeOffset.</returns>
        public static DateTimeOffset ConvertDateTimeToTimeZoneOffset(DateTime currentDateTime, string targetTimeZoneId)
        {
            // Unspecified Kind lets the DateTimeOffset constructor accept any offset, whereas a
            // Local or Utc Kind must match its own offset or the constructor throws.
            currentDateTime = DateTime.SpecifyKind(currentDateTime, DateTimeKind.Unspecified);
            // Reads the clock time as a time in the target zone and asks that zone for its offset
            // at that moment, so DST in effect is used; an id missing from the cached list makes
            // this call throw.
            TimeSpan targetTimeZoneUtcOffset = FindCachedSystemTimeZoneById(targetTimeZoneId, ExpirationMilliseconds).GetUtcOffset(currentDateTime);
            string offsetString = ConvertTimeSpanToOffsetString(targetTimeZoneUtcOffset);
            // TimeSpan.Parse accepts "05:30" or "-05:00", so the leading '+' is removed. The clock
            // time is kept and only the offset attached: 10:00 in a +05:30 zone becomes 10:00
            // +05:30.
            offsetString = offsetString.Replace("+", "");
            return new DateTimeOffset(currentDateTime, TimeSpan.Parse(offsetString));
        }

        /// <summary>
        /// Converts to date time offset.
        /// </summary>
        /// <param name="currentDateTime">The current date time.</param>
        /// <param name="p_sourceTimeZoneId">The p_source time zone id.</param>
        /// <param name="p_targetTimeZoneId">The p_target time zone id.</param>
        /// <returns>DateTimeOffset.</returns>
        public static DateTimeOffset ConvertToDateTimeOffset(DateTime currentDateTime, string p_sourceTimeZoneId, string p_targetTimeZoneId)
        {
            // Rebuilding the value from its ticks drops its Kind, because TimeZoneInfo.ConvertTime
            // throws when a Local or Utc Kind does not match the source zone; the clock time is
            // then read as a time in the source zone.
            DateTime cutoffTime = new DateTime(currentDateTime.Ticks);
            TimeZoneInfo sourceTimeZoneInfo = FindCachedSystemTimeZoneById(p_sourceTimeZoneId, ExpirationMilliseconds);
            TimeZoneInfo targetTimeZoneInfo = FindCachedSystemTimeZoneById(p_targetTimeZoneId, ExpirationMilliseconds);
            // Converted clock time in the target zone, whose offset is then looked up for that
            // clock time: 12:00 in a +01:00 source becomes 16:30 +05:30 in a +05:30 target.
            DateTime processTime = TimeZoneInfo.ConvertTime(cutoffTime, sourceTimeZoneInfo, targetTimeZoneInfo);
            var dtOffset = new DateTimeOffset(processTime, targetTimeZoneInfo.GetUtcOffset(processTime));
            return dtOffset;
        }

        /// <summary>
        /// Converts to date time offset.
        /// </summary>
        /// <param name="currentDateTime">The current date time.</param>
        /// <param name="sourceTimeZoneId">The p_source time zone id.</param>
        /// <param name="targetTimeZoneId">The p_target time zone id.</param>
        /// <returns>DateTimeOffset.</returns>
        public static DateTimeOffset ConvertToDateTimeOffset(DateTimeOffset currentDateTime, string sourceTimeZoneId, string targetTimeZoneId)
        {
            // DateTimeOffset.Ticks counts the clock time, not UTC, so the value's own offset is
            // discarded and that clock time is read as a time in sourceTimeZoneId.
            DateTime cutoffTime = new DateTime(currentDateTime.Ticks);
            TimeZoneInfo sourceTimeZoneInfo = FindCachedSystemTimeZoneById(sourceTimeZoneId, ExpirationMilliseconds);
            TimeZoneInfo targetTimeZoneInfo = FindCachedSystemTimeZoneById(targetTimeZoneId, ExpirationMilliseconds);
            DateTime processTime = TimeZoneInfo.ConvertTime(cutoffTime, sourceTimeZoneInfo, targetTimeZoneInfo);

            return new DateTimeOffset(processTime, targetTimeZoneInfo.GetUtcOffset(processTime));
        }

        /// <summary>
        /// Returns the system zone whose Id equals p_sTZID exactly (case-sensitive), or null when
        /// none matches; the expiration argument only matters when this call has to reload the
        /// list.
        /// </summary>
        public static TimeZoneInfo FindCachedSystemTimeZoneById(string p_sTZID, int p_nCacheExpirationMilliseconds = ExpirationMilliseconds)
        {
            // The whole zone list is the cached value; a missing or expired entry reads back as
            // null.
            IReadOnlyCollection<TimeZoneInfo> timeZoneColl = g_tzCache[AllTimeZonesCacheName] as IReadOnlyCollection<TimeZoneInfo>;
            if (timeZoneColl == null)
            {
                timeZoneColl = TimeZoneInfo.GetSystemTimeZones();
                CacheItemPolicy policy = new CacheItemPolicy();
                // Absolute expiration: the entry is dropped when the period ends even if it is
                // read constantly, and the next lookup loads the list from the system again.
                policy.AbsoluteExpiration = DateTimeOffset.Now.AddMilliseconds(p_nCacheExpirationMilliseconds);
                g_tzCache.Set(AllTimeZonesCacheName, timeZoneColl, policy);
            }
            TimeZoneInfo result = null;
            // Linear scan over all system zones on every call.
            foreach (TimeZoneInfo itemTimeZone in timeZoneColl)
            {
                if (itemTimeZone.Id == p_sTZID)
                {
                    result = itemTimeZone;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Formats an offset as a sign followed by two-digit hours and two-digit minutes, the form
        /// GetCurrentStartTimeOfTheDay appends to a date string.
        /// </summary>
        public static string ConvertTimeSpanToOffsetString(TimeSpan currentTimeSpan)
        {
            string offsetString = String.Empty;
            // hours keep their sign, minutes are printed as an absolute value because the offset value is split.
            // plus one hour results in "+01:00". and minus one hour results in "-01:00"
            // plus 90 minutes results into "+01:30". Minus 90 minutes results into "-01:30"
            offsetString = currentTimeSpan.Hours.ToString("00");
            offsetString += ":";
            offsetString += Math.Abs(currentTimeSpan.Minutes).ToString("00");
            // add a '+' sign to make it UTC format
            if (!offsetString.Contains("-"))
            {
                offsetString = "+" + offsetString;
            }
            return offsetString;
        }

        /// <summary>
        /// Gets the string of UTC offset from time zone id.
        /// </summary>
        /// <param name="timeZoneId">The time zone id.</param>
        /// <param name="p_dateTimeOffset"></param>
        /// <returns>Returns a string representation of the UTC Offset.</returns>
        public static string GetOffsetFromTimeZoneId(string timeZoneId, DateTimeOffset p_dateTimeOffset)
        {
            FindCachedSystemTimeZoneById(timeZoneId, ExpirationMilliseconds);
            // Offset the zone has at the DateTimeOffset's clock time, with the value's own offset
            // ignored, formatted like "+05:30".
            return ConvertTimeSpanToOffsetString(GetOffsetTimeSpanFromTimeZoneId(timeZoneId, p_dateTimeOffset.DateTime));
        }

        public static string GetOffsetFromTimeZoneId(string timeZoneId, DateTime p_dateTime)
        {
            FindCachedSystemTimeZoneById(timeZoneId, ExpirationMilliseconds);
            // Same as the DateTimeOffset overload, but GetUtcOffset goes by the DateTime's Kind:
            // Utc and Local values are converted first, Unspecified ones are read as times in the
            // zone.
            return ConvertTimeSpanToOffsetString(GetOffsetTimeSpanFromTimeZoneId(timeZoneId, p_dateTime));
        }

        /// <summary>
        /// Gets the UTC offset from time zone id.
        /// </summary>
        /// <param name="timeZoneId">The time zone id.</param>
        /// <returns>Returns the UTC Offset.</returns>
        public static TimeSpan GetOffsetTimeSpanFromTimeZoneId(string timeZoneId, DateTime currentDateTime)
        {
            // An id missing from the cached system list makes the lookup return null, so
            // GetUtcOffset then throws NullReferenceException.
            return FindCachedSystemTimeZoneById(timeZoneId, ExpirationMilliseconds).GetUtcOffset(currentDateTime);
        }

        /// <summary>
        /// Gets the local time zone id.
        /// </summary>
        /// <returns>Returns the local time zone id.</returns>
        public static string GetLocalTimeZoneId()
        {
            // The machine's zone id, in the same id scheme that FindCachedSystemTimeZoneById
            // compares against.
            return TimeZoneInfo.Local.Id;
        }

        /// <summary>
        /// Changes the dates.
        /// </summary>
        /// <param name="p_dtCurrentDateTime">The p_DT current date time.</param>
        /// <param name="p_enumQSDate">The p_enum qs date.</param>
        /// <param name="p_dtStart">The p_DT start.</param>
        /// <param name="p_dtStop">The p_DT stop.</param>
        public static void ChangeDates(DateTime p_dtCurrentDateTime, QuickSelectDate p_enumQSDate, ref DateTime p_dtStart, ref DateTime p_dtStop)
        {
            // None leaves both ref values untouched.
            if (p_enumQSDate == QuickSelectDate.None)
            {
                return;
            }

            // Both start at the current hour with minutes, seconds and milliseconds at zero.
            p_dtStart = new DateTime(p_dtCurrentDateTime.Year, p_dtCurrentDateTime.Month, p_dtCurrentDateTime.Day, p_dtCurrentDateTime.Hour, 0, 0, 0);
            p_dtStop = new DateTime(p_dtCurrentDateTime.Year, p_dtCurrentDateTime.Month, p_dtCurrentDateTime.Day, p_dtCurrentDateTime.Hour, 0, 0, 0);

            p_dtStart = p_dtStart.AddMilliseconds(-p_dtStart.Millisecond);
            p_dtStop = p_dtStop.AddMilliseconds(-p_dtStop.Millisecond);

            p_dtStart = p_dtStart.AddMinutes(-p_dtStart.Minute);
            p_dtStart = p_dtStart.AddSeconds(-p_dtStart.Second);

            p_dtStop = p_dtStop.AddMinutes(-p_dtStop.Minute);
            p_dtStop = p_dtStop.AddSeconds(-p_dtStop.Second);

            // Apart from the hour-based choices, both are truncated to today 00:00 and the stop
            // moves to tomorrow 00:00, which is also the result for any value the switch does not
            // handle.
            if (p_enumQSDate != QuickSelectDate.Last_Hour && p_enumQSDate != QuickSelectDate.This_Hour)
            {
                p_dtStart = p_dtStart.AddHours(-p_dtStart.Hour);

                p_dtStop = p_dtStop.AddHours(-p_dtStop.Hour);
                p_dtStop = p_dtStop.AddDays(1);
            }

            switch (p_enumQSDate)
            {
                // Previous full hour: at 10:25 the range is 09:00 to 10:00.
                case QuickSelectDate.Last_Hour:
                    p_dtStart = p_dtStart.AddHours(-1);
                    break;
                // Current hour so far: 10:00 to now.
                case QuickSelectDate.This_Hour:
                    p_dtStop = p_dtCurrentDateTime;
                    break;

                case QuickSelectDate.Last_Quarter:
                    p_dtStart = GetStartOfLastQuarter(p_dtCurrentDateTime);
                    p_dtStop = GetEndOfLastQuarter(p_dtCurrentDateTime);
                    break;
                case QuickSelectDate.This_Quarter:
                    p_dtStart = GetStartOfCurrentQuarter(p_dtCurrentDateTime);
                    p_dtStop = p_dtCurrentDateTime;
                    break;

                // Previous calendar month with an inclusive end at its last second: in mid-March,
                // February 1st 00:00 to the last day of February at 23:59:59.
                case QuickSelectDate.Last_Month:
                    p_dtStart = p_dtStart.AddMonths(-1);
                    p_dtStart = p_dtStart.AddDays(-(p_dtStart.Day - 1));

                    p_dtStop = p_dtStart.AddMonths(1);
                    p_dtStop = p_dtStop.AddSeconds(-1);
                    break;

                case QuickSelectDate.This_Month:
                    p_dtStart = p_dtStart.AddDays(-(p_dtStart.Day - 1));
                    p_dtStop = p_dtCurrentDateTime;
                    break;
                // The start goes back (int)DayOfWeek days to Sunday 00:00, so weeks here always
                // start on Sunday whatever start weekday is saved.
                case QuickSelectDate.This_Week:
                    p_dtStart = p_dtStart.AddDays(-(int)p_dtStart.DayOfWeek);
                    p_dtStop = p_dtCurrentDateTime;
                    break;
                // From the Sunday one week before this week's Sunday to the following Saturday at
                // 23:59:59.
                case QuickSelectDate.Last_Week:
                    p_dtStart = p_dtStart.AddDays(-((int)p_dtStart.DayOfWeek + 7));
                    p_dtStop = p_dtStart.AddDays(7);
                    p_dtStop = p_dtStop.AddSeconds(-1);
                    break;

                case QuickSelectDate.Today:
                    p_dtStop = p_dtStop.AddMilliseconds(-1);
                    break;
                case QuickSelectDate.Yesterday:
                    p_dtStart = p_dtStart.AddDays(-1);
                    p_dtStop = p_dtStop.AddDays(-1);
                    p_dtStop = p_dtStop.AddMilliseconds(-1);
                    break;
                // These day-count choices include today: Last_Two_Days runs from yesterday 00:00
                // to today 23:59:59.999, and Last_Seven_Days starts six days back.
                case QuickSelectDate.Last_Two_Days:
                    p_dtStart = p_dtStart.AddDays(-1);
                    p_dtStop = p_dtStop.AddMilliseconds(-1);
                    break;

                case QuickSelectDate.Last_Three_Days:
                    p_dtStart = p_dtStart.AddDays(-2);
                    p_dtStop = p_dtStop.AddMilliseconds(-1);
                    break;

                case QuickSelectDate.Last_Five_Days:
                    p_dtStart = p_dtStart.AddDays(-4);
                    p_dtStop = p_dtStop.AddMilliseconds(-1);
                    break;

                case QuickSelectDate.Last_Seven_Days:
                    p_dtStart = p_dtStart.AddDays(-6);
                    p_dtStop = p_dtStop.AddMilliseconds(-1);
                    break;
            }
        }

        /// <summary>
        /// Gets the hour in24 hour format from date time string.
        /// </summary>
        /// <param name="p_dateTime">The p_date time.</param>
        /// <returns>System.String.</returns>
        public static String GetHourIn24HourFormatFromDateTimeString(String p_dateTime)
        {
            DateTime result;
            // Parses in the current culture; text it cannot parse gives an empty string instead of
            // an exception.
            if (!DateTime.TryParse(p_dateTime, out result))
            {
                return string.Empty;
            }
            // "HH" gives 00–23, so 13:05 gives "13".
            return result.ToString("HH");
        }


        /// <summary>
        /// Gets the hour in12 hour format from date time string.
        /// </summary>
        /// <param name="p_dateTime">The p_date time.</param>
        /// <returns>System.String.</returns>
        public static string GetHourIn12HourFormatFromDateTimeString(string p_dateTime)
        {
            DateTime result;
            if (!DateTime.TryParse(p_dateTime, out result))
            {
                return string.Empty;
            }
            // "hh" gives 01–12 with no AM/PM, so 13:05 and 01:05 both give "01".
            return result.ToString("hh");
        }


        /// <summary>
        /// Changes the per period dates.
        /// </summary>
        /// <param name="p_dtCurrentDateTime">The p_DT current date time.</param>
        /// <param name="p_enumQSDate">The p_enum qs date.</param>
        /// <param name="p_dtStart">The p_start date time.</param>
        /// <param name="p_dtStop">The p_stop date time.</param>
        public static void ChangePerPeriodDates(DateTime p_dtCurrentDateTime, QuickSelectDate p_enumQSDate, int p_enumQSDay, String p_quickSelectWeek, TimeFrameDays p_enumQSStartDay, ref DateTime p_dtStart, ref DateTime p_dtStop)
        {
            // Leaves the ref values untouched for None, a zero day count, or the weeks string
            // "Custom".
            if (p_enumQSDate == QuickSelectDate.None
                || (p_enumQSDate == QuickSelectDate.Days && p_enumQSDay == 0)
                || (p_enumQSDate == QuickSelectDate.Weeks && p_quickSelectWeek == "Custom"))
            {
                return;
            }

            // Inclusive day bounds: today 00:00:00 to today 23:59:59.
            p_dtStart = new DateTime(p_dtCurrentDateTime.Year, p_dtCurrentDateTime.Month, p_dtCurrentDateTime.Day, 0, 0, 0);
            p_dtStop = new DateTime(p_dtCurrentDateTime.Year, p_dtCurrentDateTime.Month, p_dtCurrentDateTime.Day, 23, 59, 59);

            if (p_enumQSDate == QuickSelectDate.Days)
            {
                if (p_enumQSDay > 0)
                {
                    // N whole days before today: N = 3 on the 10th gives the 7th 00:00 to the 9th
                    // 23:59:59.
                    p_dtStart = p_dtStart.AddDays(p_enumQSDay * -1);
                    p_dtStop = p_dtStop.AddDays(-1);
                }
            }
            else if (p_enumQSDate == QuickSelectDate.Weeks)
            {
                if (p_quickSelectWeek != "Custom")
                {
                    // This_Week: the start walks back to p_enumQSStartDay, cast to DayOfWeek with
                    // Sunday = 0, and the stop is the current moment.
                    if (p_quickSelectWeek == "This_Week")
                    {
                        p_dtStart.AddDays(-1);

                        while (p_dtStart.DayOfWeek != (DayOfWeek)p_enumQSStartDay)
                        {
                            p_dtStart = p_dtStart.AddDays(-1);
                        }

                        p_dtStop = p_dtCurrentDateTime;

                        return;
                    }

                    // Otherwise the stop becomes the day before the most recent start weekday on
                    // or before yesterday, which is the last day of the latest complete week,
                    // still at 23:59:59. Example: Wednesday the 10th with a Monday start weekday:
                    // yesterday is Tuesday the 9th, nDaysDiff = 1 - 2 = -1, and the stop is the
                    // 9th minus 2 days, Sunday the 7th.
                    p_dtStop = p_dtStop.AddDays(-1);

                    int nDaysDiff = ((int)p_enumQSStartDay) - (int)p_dtStop.DayOfWeek;
                    // A positive difference means the start weekday falls later in the week than
                    // yesterday, so the stop walks back to its previous occurrence and then one
                    // day more.
                    if (nDaysDiff > 0)
                    {
                        p_dtStop.AddDays(-1);

                        while (p_dtStop.DayOfWeek != (DayOfWeek)p_enumQSStartDay)
                        {
                            p_dtStop = p_dtStop.AddDays(-1);
                        }

                        p_dtStop = p_dtStop.AddDays(-1);
                    }
                    else {

                        p_dtStop = p_dtStop.AddDays(nDaysDiff - 1);
                    }

                    // Week count: "Last_Week" counts as 1; any other string is parsed as an
                    // integer, and text that does not parse leaves 0.
                    int week = 0;

                    if (p_quickSelectWeek == "Last_Week")
                    {
                        week = 1;
                    }
                    else
                    {
                        Int32.TryParse(p_quickSelectWeek, out week);
                    }

                    int nDaysBack = (week * 7) * -1;

                    // The start is the day after the stop minus week × 7 days, at 00:00, built
                    // through a culture-formatted short-date string: one week with a stop on
                    // Sunday the 7th gives a start on Monday the 1st.
                    p_dtStart = DateTime.Parse(p_dtStop.AddDays(nDaysBack + 1).ToShortDateString() + " 00:00:00");
                }
            }
        }

        /// <summary>
        /// Changes the per period dates.
        /// </summary>
        /// <param name="p_dtCurrentDateTime">The p_DT current date time.</param>
        /// <param name="p_enumQSDate">The p_enum qs date.</param>
        /// <param name="p_dtStart">The p_start date time.</param>
        /// <param name="p_dtStop">The p_stop date time.</param>
        public static void ChangePerPeriodDatesQuickSelect(DateTime p_dtCurrentDateTime, QuickSelectDate p_enumQSDate, int p_enumQSDay, String p_quickSelectWeek, TimeFrameDays p_enumQSStartDay, ref DateTime p_dtStart, ref DateTime p_dtStop)
        {
            // Same early return as ChangePerPeriodDates; this variant uses midnight stops as
            // exclusive ends.
            if (p_enumQSDate == QuickSelectDate.None
                || (p_enumQSDate == QuickSelectDate.Days && p_enumQSDay == 0)
                || (p_enumQSDate == QuickSelectDate.Weeks && p_quickSelectWeek == "Custom"))
            {
                return;
            }

            // Both begin at today 00:00.
            p_dtStart = new DateTime(p_dtCurrentDateTime.Year, p_dtCurrentDateTime.Month, p_dtCurrentDateTime.Day, 0, 0, 0);
            p_dtStop = new DateTime(p_dtCurrentDateTime.Year, p_dtCurrentDateTime.Month, p_dtCurrentDateTime.Day, 0, 0, 0);

            if (p_enumQSDate == QuickSelectDate.Days)
            {
                if (p_enumQSDay > 0)
                {
                    // N days back up to today 00:00: N = 3 on the 10th gives the 7th 00:00 to the
                    // 10th 00:00.
                    p_dtStart = p_dtStart.AddDays(p_enumQSDay * -1);
                }
            }
            else if (p_enumQSDate == QuickSelectDate.Weeks)
            {
                if (p_quickSelectWeek != "Custom")
                {
                    if (p_quickSelectWeek == "This_Week")
                    {
                        // This_Week walks back from today to the start weekday (staying on today
                        // when it matches) and ends at the current moment.
                        while (p_dtStart.DayOfWeek != (DayOfWeek)p_enumQSStartDay)
                        {
                            p_dtStart = p_dtStart.AddDays(-1);
                        }

                        p_dtStop = p_dtCurrentDateTime;

                        return;
                    }

                    // For a week count, the stop is midnight on the most recent start weekday on
                    // or before today, the exclusive end of the latest complete week: Wednesday
                    // the 10th with a Monday start gives nDaysDiff = 1 - 3 = -2 and a stop of
                    // Monday the 8th at 00:00.
                    int nDaysDiff = ((int)p_enumQSStartDay) - (int)p_dtStop.DayOfWeek;
                    if (nDaysDiff > 0)
                    {
                        p_dtStop.AddDays(-1);

                        // A positive difference means the start weekday falls later than today, so
                        // the stop walks back to last week's occurrence.
                        while (p_dtStop.DayOfWeek != (DayOfWeek)p_enumQSStartDay)
                        {
                            p_dtStop = p_dtStop.AddDays(-1);
                        }
                    }
                    else
                    {
                        p_dtStop = p_dtStop.AddDays(nDaysDiff);
                    }

                    // "Last_Week" counts as 1; any other string is parsed as an integer, and an
                    // unparseable one leaves 0.
                    int week = 0;

                    if (p_quickSelectWeek == "Last_Week")
                    {
                        week = 1;
                    }
                    else
                    {
                        Int32.TryParse(p_quickSelectWeek, out week);
                    }

                    int nDaysBack = (week * 7) * -1;

                    // The start is week × 7 days before the stop, at 00:00: one week before Monday
                    // the 8th is Monday the 1st.
                    p_dtStart = DateTime.Parse(p_dtStop.AddDays(nDaysBack).ToShortDateString() + " 00:00:00");
                }
            }
        }

        /// <summary>
        /// Gets the end of last quarter.
        /// </summary>
        /// <param name="p_currentDateTime">The p_current date time.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetEndOfLastQuarter(DateTime p_currentDateTime)
        {
            // January to March reach back to the fourth quarter of the previous year; later months
            // step the Quarter value back by one, so a now in May gives the end of the first
            // quarter.
            if (p_currentDateTime.Month <= 3)
            {
                return GetEndOfQuarter(p_currentDateTime.Year - 1, Quarter.Fourth);
            }

            return GetEndOfQuarter(p_currentDateTime.Year, (Quarter)((int)(GetQuarter((Month)p_currentDateTime.Month)) - 1));
        }

        /// <summary>
        /// Gets the end of last quarter QS.
        /// </summary>
        /// <param name="p_currentDateTime">The p_current date time.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetEndOfLastQuarterQS(DateTime p_currentDateTime)
        {
            // Picks the same quarter as GetEndOfLastQuarter but returns the next-midnight end from
            // GetEndOfQuarterQS.
            if (p_currentDateTime.Month <= 3)
            {
                return GetEndOfQuarterQS(p_currentDateTime.Year - 1, Quarter.Fourth);
            }

            return GetEndOfQuarterQS(p_currentDateTime.Year, (Quarter)((int)(GetQuarter((Month)p_currentDateTime.Month)) - 1));
        }

        public static DateTime GetEndOfLastQuarterDataDisplay(DateTime p_currentDateTime)
        {
            // Picks the same quarter, with the next-midnight end from GetEndOfQuarterDataDisplay.
            if (p_currentDateTime.Month <= 3)
            {
                return GetEndOfQuarterDataDisplay(p_currentDateTime.Year - 1, Quarter.Fourth);
            }

            return GetEndOfQuarterDataDisplay(p_currentDateTime.Year, (Quarter)((int)(GetQuarter((Month)p_currentDateTime.Month)) - 1));
        }

        /// <summary>
        /// Gets the start of last quarter.
        /// </summary>
        /// <param name="p_currentDateTime">The p_current date time.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetStartOfLastQuarter(DateTime p_currentDateTime)
        {
            // Picks the same quarter as GetEndOfLastQuarter and returns 00:00 on that quarter's
            // first day.
            if (p_currentDateTime.Month <= 3)
            {
                return GetStartOfQuarter(p_currentDateTime.Year - 1, Quarter.Fourth);
            }

            return GetStartOfQuarter(p_currentDateTime.Year, (Quarter)((int)(GetQuarter((Month)p_currentDateTime.Month)) - 1));
        }

        /// <summary>
        /// Gets the start of current quarter.
        /// </summary>
        /// <returns>DateTime.</returns>
        public static DateTime GetStartOfCurrentQuarter(DateTime p_currentDateTime)
        {
            return GetStartOfQuarter(p_currentDateTime.Year, GetQuarter((Month)p_currentDateTime.Month));
        }

        /// <summary>
        /// Gets the end of current quarter.
        /// </summary>
        /// <returns>DateTime.</returns>
        public static DateTime GetEndOfCurrentQuarter()
        {
            // Reads the machine clock (DateTime.Now) rather than a supplied time, unlike the
            // overload below.
            return GetEndOfQuarter(DateTime.Now.Year, GetQuarter((Month)DateTime.Now.Month));
        }

        /// <summary>
        /// Gets the end of current quarter.
        /// </summary>
        /// <param name="p_dtNow">The p_dt now.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetEndOfCurrentQuarter(DateTime p_dtNow)
        {
            // Inclusive end of the quarter containing p_dtNow: its last day at 23:59:59.999.
            return GetEndOfQuarter(p_dtNow.Year, GetQuarter((Month)p_dtNow.Month));
        }

        /// <summary>
        /// Gets the end of current quarter qs.
        /// </summary>
        /// <param name="p_dtNow">The p_dt now.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetEndOfCurrentQuarterQS(DateTime p_dtNow)
        {
            // Next-midnight end: 00:00 on the first day of the following quarter.
            return GetEndOfQuarterQS(p_dtNow.Year, GetQuarter((Month)p_dtNow.Month));
        }

        /// <summary>
        /// Gets the quarter.
        /// </summary>
        /// <param name="p_enumMonth">The p_enum month.</param>
        /// <returns>Quarter.</returns>
        public static Quarter GetQuarter(Month p_enumMonth)
        {
            // Three months per quarter; any value above September falls into the fourth quarter.
            if (p_enumMonth <= Month.March)
            {
                return Quarter.First;
            }
            else if (p_enumMonth >= Month.April && p_enumMonth <= Month.June)
            {
                return Quarter.Second;
            }
            else if (p_enumMonth >= Month.July && p_enumMonth <= Month.September)
            {
                return Quarter.Third;
            }
            else
            {
                return Quarter.Fourth;
            }
        }

        /// <summary>
        /// Gets the start of quarter.
        /// </summary>
        /// <param name="p_nYear">The p_n year.</param>
        /// <param name="p_enumQtr">The p_enum qtr.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetStartOfQuarter(int p_nYear, Quarter p_enumQtr)
        {
            // Any value other than First, Second or Third gives the October start.
            if (p_enumQtr == Quarter.First)
            {
                return new DateTime(p_nYear, 1, 1, 0, 0, 0, 0);
            }
            else if (p_enumQtr == Quarter.Second)
            {
                return new DateTime(p_nYear, 4, 1, 0, 0, 0, 0);
            }
            else if (p_enumQtr == Quarter.Third)
            {
                return new DateTime(p_nYear, 7, 1, 0, 0, 0, 0);
            }
            else
            {
                return new DateTime(p_nYear, 10, 1, 0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Gets the end of quarter.
        /// </summary>
        /// <param name="p_nYear">The p_n year.</param>
        /// <param name="p_enumQtr">The p_enum qtr.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetEndOfQuarter(int p_nYear, Quarter p_enumQtr)
        {
            // DaysInMonth picks the last day of the quarter's final month, and the time
            // 23:59:59.999 makes the end inclusive.
            if (p_enumQtr == Quarter.First)
            {
                return new DateTime(p_nYear, 3, DateTime.DaysInMonth(p_nYear, 3), 23, 59, 59, 999);
            }
            else if (p_enumQtr == Quarter.Second)
            {
                return new DateTime(p_nYear, 6, DateTime.DaysInMonth(p_nYear, 6), 23, 59, 59, 999);
            }
            else if (p_enumQtr == Quarter.Third)
            {
                return new DateTime(p_nYear, 9, DateTime.DaysInMonth(p_nYear, 9), 23, 59, 59, 999);
            }
            else
            {
                return new DateTime(p_nYear, 12, DateTime.DaysInMonth(p_nYear, 12), 23, 59, 59, 999);
            }
        }

        /// <summary>
        /// Gets the end of quarter QS.
        /// </summary>
        /// <param name="p_nYear">The p_n year.</param>
        /// <param name="p_enumQtr">The p_enum qtr.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetEndOfQuarterQS(int p_nYear, Quarter p_enumQtr)
        {
            DateTime retVal = DateTime.MinValue;
            
            if (p_enumQtr == Quarter.First)
            {
                retVal = new DateTime(p_nYear, 3, DateTime.DaysInMonth(p_nYear, 3), 0, 0, 0, 0);
            }
            else if (p_enumQtr == Quarter.Second)
            {
                retVal = new DateTime(p_nYear, 6, DateTime.DaysInMonth(p_nYear, 6), 0, 0, 0, 0);
            }
            else if (p_enumQtr == Quarter.Third)
            {
                retVal= new DateTime(p_nYear, 9, DateTime.DaysInMonth(p_nYear, 9), 0, 0, 0, 0);
            }
            else
            {
                retVal = new DateTime(p_nYear, 12, DateTime.DaysInMonth(p_nYear, 12), 0, 0, 0, 0);
            }

            // The quarter's last day at 00:00 plus one day is the next quarter's first midnight,
            // an exclusive end; the fourth quarter ends at January 1st 00:00 of the following
            // year.
            retVal = retVal.AddDays(1);

            return retVal;
        }

        /// <summary>
        /// Gets the end of quarter for data display.
        /// </summary>
        /// <param name="p_nYear">The p_n year.</param>
        /// <param name="p_enumQtr">The p_enum qtr.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetEndOfQuarterDataDisplay(int p_nYear, Quarter p_enumQtr)
        {
            DateTime retVal = DateTime.Now;

            if (p_enumQtr == Quarter.First)
            {
                retVal = new DateTime(p_nYear, 3, DateTime.DaysInMonth(p_nYear, 3), 0, 0, 0, 0);
            }
            else if (p_enumQtr == Quarter.Second)
            {
                retVal = new DateTime(p_nYear, 6, DateTime.DaysInMonth(p_nYear, 6), 0, 0, 0, 0);
            }
            else if (p_enumQtr == Quarter.Third)
            {
                retVal = new DateTime(p_nYear, 9, DateTime.DaysInMonth(p_nYear, 9), 0, 0, 0, 0);
            }
            else
            {
                retVal = new DateTime(p_nYear, 12, DateTime.DaysInMonth(p_nYear, 12), 0, 0, 0, 0);
            }

            // Gives the same value as GetEndOfQuarterQS: the midnight that starts the next
            // quarter.
            retVal = retVal.AddDays(1);

            return retVal;
        }

        /// <summary>
        /// Formats the date time.
        /// </summary>
        /// <param name="p_dateTime">The p_date time.</param>
        /// <returns>String.</returns>
        public static string FormatDateTime(DateTime p_dateTime)
        {
            // Short date in the current culture, then TimeSpan's default hh:mm:ss form, which adds
            // .fffffff only when the time has a fractional second.
            return p_dateTime.ToShortDateString() + " " + p_dateTime.TimeOfDay.ToString();
        }

        /// <summary>
        /// Method DateTimeToOutputFormat.
        /// </summary>
        /// <param name="p_dateTime">System.DateTime.</param>
        /// <returns>System.String.</returns>
        public static string DateTimeToOutputFormat(DateTime p_dateTime)
        {
            return p_dateTime.ToString(DEFAULT_DATETIME_CARD_FORMAT);
        }

        /// <summary>
        /// Method GetLocalDateTimeOffsetNowUTC.
        /// </summary>
        /// <returns>System.DateTimeOffset.</returns>
        public static DateTimeOffset GetLocalDateTimeOffsetNowUTC()
        {
            // The same instant as the machine's now, expressed with offset +00:00.
            return DateTimeOffset.Now.ToUniversalTime();
        }

        /// <summary>
        /// Formats the date time ISO.
        /// </summary>
        /// <param name="p_dateTimeOffset">The p_date time offset.</param>
        /// <returns>System.String.</returns>
        public static string FormatDateTimeISO(DateTimeOffset p_dateTimeOffset)
        {
            // Prints the DateTimeOffset's own clock time; the offset is not written.
            return p_dateTimeOffset.ToString(DEFAULT_DATETIME_ISO_FORMAT);
        }

        public static string FormatDateTimeISO(DateTime p_dateTime)
        {
            // Kind is not written, so a UTC value and a local value with the same clock time give
            // the same text.
            return p_dateTime.ToString(DEFAULT_DATETIME_ISO_FORMAT);
        }

        /// <summary>
        /// Method ConvertToMinutesSeconds.
        /// </summary>
        /// <param name="p_timeSpan">System.TimeSpan.</param>
        /// <returns>System.Double.</returns>
        public static double ConvertToMinutesSeconds(TimeSpan p_timeSpan)
        {
            // Decimal minutes, not minutes and seconds: 90 seconds gives 1.5.
            return (Math.Round(p_timeSpan.TotalMinutes, 2));
        }

        /// <summary>
        /// Method ConvertFromMinutesSeconds.
        /// </summary>
        /// <param name="p_minutes">System.Double.</param>
        /// <param name="p_leadingZero">System.Boolean.</param>
        /// <returns>System.String.</returns>
        public static string ConvertFromMinutesSeconds(double p_minutes, bool p_leadingZero = true)
        {

            // Hours and minutes are truncated and seconds dropped: 125.9 minutes gives "02:05", or
            // "2:05" without the leading zero.
            int hours = (int)(p_minutes / 60);
            int minutes = (int)(p_minutes - (60 * hours));

            return (p_leadingZero ? hours.ToString("####00") : hours.ToString("####0")) + ":" + minutes.ToString("00");
        }

        /// <summary>
        /// Method ConvertFromMinutesSeconds.
        /// </summary>
        /// <param name="p_minutes">System.Double.</param>
        /// <param name="p_enumDurationDisplayFormat">DurationDisplayFormat.</param>
        /// <returns>System.String.</returns>
        public static string ConvertFromMinutesSeconds(double p_minutes, DurationDisplayFormat p_enumDurationDisplayFormat)
        {
            string returnValue = "00:00";

            TimeSpan t = TimeSpan.FromMinutes(p_minutes);

            // Whole hours plus the leftover whole minutes, as in the overload above.
            int hours = (int)(p_minutes / 60);
            int minutes = (int)(p_minutes - (60 * hours));

            switch (p_enumDurationDisplayFormat)
            {
                case DurationDisplayFormat.Default:
                    // Seconds come from the fractional minutes: 90.5 minutes gives "01:30:30".
                    TimeSpan ts = TimeSpan.FromMinutes(p_minutes);
                    returnValue = (hours.ToString("####00") + ":" + minutes.ToString("00") + ":" + ts.Seconds.ToString("00"));
                    break;
                case DurationDisplayFormat.HoursWithDecimal:
                    // Decimal hours with two places and the current culture's decimal separator:
                    // 90 minutes gives "1.50".
                    decimal hoursDeion = (decimal)(p_minutes / 60);
                    returnValue = hoursDeion.ToString("####0.00");
                    break;
                case DurationDisplayFormat.MinutesWithDecimal:
                    // Decimal minutes with two places: 90 minutes gives "90.00".
                    decimal minutesDeComission = (decimal)(p_minutes);
                    returnValue = minutesDeComission.ToString("####0.00");
                    break;
                default:
                    // Any other format gives hours and minutes only, such as "01:30".
                    returnValue = ((hours.ToString("####00")) + ":" + (minutes.ToString("00")));
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Method GetTzdbWindowsMappingTZ.
        /// </summary>
        /// <param name="p_nodaTimeZone">System.String.</param>
        /// <returns>System.String.</returns>
        public static string GetTzdbWindowsMappingTZ(string p_nodaTimeZone)
        {
            // Looks for an exact match of the IANA id in the CLDR-based mapping's zone lists and
            // returns the first Windows id found.
            string result = TzdbDateTimeZoneSource.Default.WindowsMapping.MapZones.Where(item => item.TzdbIds.Contains(p_nodaTimeZone)).Select(item => item.WindowsId).FirstOrDefault();

            if (string.IsNullOrEmpty(result))
            {
                // Fallback by substring: the first TZDB-to-Windows entry whose key contains the
                // given text; a null id makes string.Contains throw, which GetTimeZoneID catches.
                result = TzdbDateTimeZoneSource.Default.TzdbToWindowsIds.Where(item => item.Key.Contains(p_nodaTimeZone)).Select(item => item.Value).FirstOrDefault();
            }

            // When nothing matches, the result is an empty string, never null.
            if (string.IsNullOrEmpty(result))
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Method GetWindowsTzdbMappingTZ.
        /// </summary>
        /// <param name="p_winTimeZone">System.String.</param>
        /// <returns>System.String.</returns>
        public static string GetWindowsTzdbMappingTZ(string p_winTimeZone)
        {
            // Case-insensitive match on the Windows id, limited to territory "001", the CLDR
            // default entry for each Windows zone, returning that entry's first IANA id; no match
            // gives an empty string.
            string result = TzdbDateTimeZoneSource.Default.WindowsMapping.MapZones.Where(item => item.WindowsId.Equals(p_winTimeZone, StringComparison.CurrentCultureIgnoreCase) &&
                                                                                        item.Territory == "001").Select(item => item.TzdbIds.FirstOrDefault()).FirstOrDefault();

            if (string.IsNullOrEmpty(result))
            {
                result = string.Empty;
            }

            return result;
        }
        #endregion
    }
}
