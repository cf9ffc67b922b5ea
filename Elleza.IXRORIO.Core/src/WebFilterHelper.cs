/*
 * Static helpers that normalise and migrate saved web report filter settings, most of which arrive
 * as XML strings that are turned into settings objects with FromXml and written back with ToXml.
 * SetWebFilterDisplayGrouping picks one of three private validators from the section's
 * EquipmentGrouping, and that validator resets DisplayGrouping when the current mode does not
 * allow it. The migration path runs in this order: a Process*ToConvert method picks out the
 * filters that still carry old data, an IsConverted* method deserialises one of them and calls the
 * matching Convert* method to rewrite its section in place, and then the result is serialised back
 * into UserFilter.Filter. The remaining methods build RTVChartFilter objects and grid column lists
 * from report filters, and compute quick-select and time-zone dependent dates and date bounds. The
 * class holds no state of its own, and most methods change the objects passed to them instead of
 * returning new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System.Data;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// Holds no fields. Every method is static and works on the arguments it is given, plus the
    /// server clock and TimeHelper where the code calls them, so calls may come in any order unless
    /// a comment below says otherwise.
    /// </summary>
    public static class WebFilterHelper
    {
        /// <summary>
        /// Makes sure the pair EquipmentGrouping/DisplayGrouping is consistent with the grouping
        /// modes passed in. EquipmentGrouping picks which enum governs DisplayGrouping: Equipment
        /// uses pEnumGroupingEquipment, Users uses pEnumGroupingUserGroups and Company uses
        /// pEnumGroupingCompanyGroups. If both strings are empty, defaults are written and no
        /// validator runs. If only EquipmentGrouping is empty, it becomes Equipment and the
        /// existing DisplayGrouping is validated. Any other EquipmentGrouping text leaves both
        /// fields unchanged. A null filter or section makes the call do nothing.
        /// </summary>
        public static void SetWebFilterDisplayGrouping(DefaultFilterWebSettings pReportWebFilter, GroupingEquipment pEnumGroupingEquipment, GroupingUserGroups pEnumGroupingUserGroups, GroupingCompanyGroups pEnumGroupingCompanyGroups)
        {
            if (pReportWebFilter == null || pReportWebFilter.EquipmentSection == null)
            {
                return;
            }

            // The two branches are identical except for the default DisplayGrouping written when
            // both fields are empty: the None name here, and the EquipmentNone name in the else
            // branch, which runs when the equipment mode is EquipmentNone.
            if (pEnumGroupingEquipment != GroupingEquipment.EquipmentNone)
            {
                // A filter with no grouping at all gets Equipment/None and returns straight away,
                // so the equipment validator never sees it. Example: both fields null and mode
                // EquipmentPartNumber gives EquipmentGrouping "Equipment" and DisplayGrouping
                // "None".
                if (String.IsNullOrEmpty(pReportWebFilter.EquipmentSection.EquipmentGrouping) &&
                    String.IsNullOrEmpty(pReportWebFilter.EquipmentSection.DisplayGrouping))
                {
                    pReportWebFilter.EquipmentSection.EquipmentGrouping = DisplayGroupForEquipment.Equipment.ToString();
                    pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingEquipment.None.ToString();
                    return;
                }

                // Filling in Equipment here means the comparison below matches, so a
                // DisplayGrouping that was saved without an EquipmentGrouping is still checked
                // against the equipment rules.
                if (String.IsNullOrEmpty(pReportWebFilter.EquipmentSection.EquipmentGrouping))
                {
                    pReportWebFilter.EquipmentSection.EquipmentGrouping = DisplayGroupForEquipment.Equipment.ToString();
                }

                // These are exact, case-sensitive comparisons with the enum names. A stored value
                // such as "equipment" matches none of the three and falls through to the final
                // return, leaving DisplayGrouping unvalidated.
                if (pReportWebFilter.EquipmentSection.EquipmentGrouping == DisplayGroupForEquipment.Equipment.ToString())
                {
                    setWebFilterDisplayGroupingEquipment(pReportWebFilter, pEnumGroupingEquipment);
                    return;
                }

                if (pReportWebFilter.EquipmentSection.EquipmentGrouping == DisplayGroupForEquipment.Users.ToString())
                {
                    setWebFilterDisplayGroupingUserGroups(pReportWebFilter, pEnumGroupingUserGroups);
                    return;
                }

                if (pReportWebFilter.EquipmentSection.EquipmentGrouping == DisplayGroupForEquipment.Company.ToString())
                {
                    setWebFilterDisplayGroupingCompanyGroups(pReportWebFilter, pEnumGroupingCompanyGroups);
                    return;
                }
            }
            else
            {
                // Same empty-state check as above, reached when the equipment mode is
                // EquipmentNone.
                if (String.IsNullOrEmpty(pReportWebFilter.EquipmentSection.EquipmentGrouping) &&
                   String.IsNullOrEmpty(pReportWebFilter.EquipmentSection.DisplayGrouping))
                {
                    pReportWebFilter.EquipmentSection.EquipmentGrouping = DisplayGroupForEquipment.Equipment.ToString();
                    // When the mode is EquipmentNone, the initial display grouping is
                    // EquipmentNone rather than None, so the default stays inside the set that the
                    // EquipmentNone case of the validator accepts.
                    pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingEquipment.EquipmentNone.ToString();
                    return;
                }

                if (String.IsNullOrEmpty(pReportWebFilter.EquipmentSection.EquipmentGrouping))
                {
                    pReportWebFilter.EquipmentSection.EquipmentGrouping = DisplayGroupForEquipment.Equipment.ToString();
                }

                if (pReportWebFilter.EquipmentSection.EquipmentGrouping == DisplayGroupForEquipment.Equipment.ToString())
                {
                    setWebFilterDisplayGroupingEquipment(pReportWebFilter, pEnumGroupingEquipment);
                    return;
                }

                if (pReportWebFilter.EquipmentSection.EquipmentGrouping == DisplayGroupForEquipment.Users.ToString())
                {
                    setWebFilterDisplayGroupingUserGroups(pReportWebFilter, pEnumGroupingUserGroups);
                    return;
                }

                if (pReportWebFilter.EquipmentSection.EquipmentGrouping == DisplayGroupForEquipment.Company.ToString())
                {
                    setWebFilterDisplayGroupingCompanyGroups(pReportWebFilter, pEnumGroupingCompanyGroups);
                    return;
                }
            }
            
            return;
        }

        /// <summary>
        /// Each switch case lists the DisplayGrouping names that its mode permits and replaces
        /// anything else with a fallback. The None mode overwrites unconditionally. EquipmentUser
        /// and EquipmentUserGroup appear only inside the comparisons and are not switch cases, so
        /// passing either one as the mode leaves DisplayGrouping untouched.
        /// </summary>
        private static void setWebFilterDisplayGroupingEquipment(DefaultFilterWebSettings pReportWebFilter, GroupingEquipment pGroupingEquipment)
        {
            if (pReportWebFilter == null || pReportWebFilter.EquipmentSection == null)
            {
                return;
            }

            switch (pGroupingEquipment)
            {
                case GroupingEquipment.None:
                    pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingEquipment.None.ToString();
                    break;
                case GroupingEquipment.EquipmentUserUserGroup:
                    if (pReportWebFilter.EquipmentSection != null)
                    {
                        // Permitted values are None, EquipmentUser and EquipmentUserGroup. A null
                        // or empty DisplayGrouping differs from all three and is therefore reset
                        // to None as well.
                        if (pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.None.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentUser.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentUserGroup.ToString())
                        {
                            pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingEquipment.None.ToString();
                        }
                    }
                    break;
                case GroupingEquipment.EquipmentPartNumber:
                    if (pReportWebFilter.EquipmentSection != null)
                    {
                        // Only None or EquipmentPartNumber survive. Example: "EquipmentUser" under
                        // this mode becomes "None".
                        if (pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.None.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentPartNumber.ToString())
                        {
                            pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingEquipment.None.ToString();
                        }
                    }
                    break;
                case GroupingEquipment.EquipmentUserUserGroupPartNumber:
                    if (pReportWebFilter.EquipmentSection != null)
                    {
                        // This mode accepts the union of the two previous sets: None,
                        // EquipmentUser, EquipmentUserGroup and EquipmentPartNumber.
                        if (pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.None.ToString() &&
                            pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentUser.ToString() &&
                            pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentUserGroup.ToString() &&
                            pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentPartNumber.ToString())
                        {
                            pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingEquipment.None.ToString();
                        }
                    }
                    break;
                case GroupingEquipment.EquipmentNone:
                    if (pReportWebFilter.EquipmentSection != null)
                    {
                        // Under EquipmentNone the permitted names are EquipmentNone, None and
                        // EquipmentUserUserGroup, and the fallback is EquipmentNone instead of
                        // None. Example: "EquipmentPartNumber" becomes "EquipmentNone".
                        if (pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentNone.ToString() &&
                             pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.None.ToString() &&
                            pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentUserUserGroup.ToString())
                        {
                             pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingEquipment.EquipmentNone.ToString();
                        }
                    }
                    break;                
            }
        }

        /// <summary>
        /// Moves a stop time that lies before the current time back to 00:00 of its own calendar
        /// day. A stop at or after the current time is returned unchanged. Example: stop 14:30 and
        /// current 16:00 on the same day returns 00:00 of that day. The DateTime constructor used
        /// here yields DateTimeKind.Unspecified, so the input's Kind is not carried over in the
        /// truncated case.
        /// </summary>
        internal static DateTime SetStopDateTimeCurrent(DateTime p_stopDateTime, DateTime p_currentDateTime)
        {
            if (p_stopDateTime < p_currentDateTime)
            {
                return new DateTime(p_stopDateTime.Year, p_stopDateTime.Month, p_stopDateTime.Day, 0, 0, 0, 0);
            }
            return p_stopDateTime;
        }

        /// <summary>
        /// Validates DisplayGrouping when EquipmentGrouping is Users, with the same
        /// replace-if-not-permitted pattern as the equipment validator. The permitted strings are
        /// drawn from both the GroupingUserGroups and GroupingEquipment enums, so a string matches
        /// whenever it equals either enum's name. The None mode always overwrites with the
        /// GroupingUserGroups None name.
        /// </summary>
        private static void setWebFilterDisplayGroupingUserGroups(DefaultFilterWebSettings pReportWebFilter, GroupingUserGroups pGroupingUserGroups)
        {
            if (pReportWebFilter == null || pReportWebFilter.EquipmentSection == null)
            {
                return;
            }

            switch (pGroupingUserGroups)
            {
                case GroupingUserGroups.None:
                    pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingUserGroups.None.ToString();
                    break;
                case GroupingUserGroups.EquipmentEquipmentGroup:
                    if (pReportWebFilter.EquipmentSection != null)
                    {
                        // Only None or EquipmentEquipmentGroup are kept. Any other value,
                        // including empty, becomes None.
                        if (pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingUserGroups.None.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingUserGroups.EquipmentEquipmentGroup.ToString())
                        {
                            pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingUserGroups.None.ToString();
                        }
                    }                    
                    break;
                case GroupingUserGroups.EquipmentEquipmentGroupPartNumber:
                    if (pReportWebFilter.EquipmentSection != null)
                    {
                        // This case compares against the None and EquipmentPartNumber names taken
                        // from GroupingEquipment, together with EquipmentEquipmentGroup, and falls
                        // back to the GroupingUserGroups None name.
                        if (pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.None.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingUserGroups.EquipmentEquipmentGroup.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentPartNumber.ToString())
                        {
                            pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingUserGroups.None.ToString();
                        }
                    }
                    break;
                case GroupingUserGroups.EquipmentEquipmentGroupNone:
                    if (pReportWebFilter.EquipmentSection != null)
                    {
                        // Under the ...None mode the fallback is the GroupingEquipment
                        // EquipmentNone name. Example: "EquipmentPartNumber" becomes
                        // "EquipmentNone", while "EquipmentEquipmentGroup" is kept.
                        if (pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingUserGroups.None.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingUserGroups.EquipmentEquipmentGroup.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentNone.ToString())
                        {
                            pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingEquipment.EquipmentNone.ToString();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Validates DisplayGrouping when EquipmentGrouping is Company, using the same case
        /// structure and permitted sets as the user-groups validator, expressed in
        /// GroupingCompanyGroups names plus the GroupingEquipment EquipmentPartNumber and
        /// EquipmentNone names.
        /// </summary>
        private static void setWebFilterDisplayGroupingCompanyGroups(DefaultFilterWebSettings pReportWebFilter, GroupingCompanyGroups pGroupingCompanyGroups)
        {
            if (pReportWebFilter == null || pReportWebFilter.EquipmentSection == null)
            {
                return;
            }

            switch (pGroupingCompanyGroups)
            {
                case GroupingCompanyGroups.None:
                    pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingCompanyGroups.None.ToString();
                    break;
                case GroupingCompanyGroups.EquipmentEquipmentGroup:
                    if (pReportWebFilter.EquipmentSection != null)
                    {
                        if (pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingCompanyGroups.None.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingCompanyGroups.EquipmentEquipmentGroup.ToString())
                        {
                            pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingCompanyGroups.None.ToString();
                        }
                    }
                    break;
                case GroupingCompanyGroups.EquipmentEquipmentGroupPartNumber:
                    if (pReportWebFilter.EquipmentSection != null)
                    {
                        // Keeps None, EquipmentEquipmentGroup or EquipmentPartNumber, and
                        // otherwise resets to the GroupingCompanyGroups None name.
                        if (pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingCompanyGroups.None.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingCompanyGroups.EquipmentEquipmentGroup.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentPartNumber.ToString())
                        {
                            pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingCompanyGroups.None.ToString();
                        }
                    }
                    break;
                case GroupingCompanyGroups.EquipmentEquipmentGroupNone:
                    if (pReportWebFilter.EquipmentSection != null)
                    {
                        // Keeps None, EquipmentEquipmentGroup or EquipmentNone. Anything else
                        // becomes the GroupingEquipment EquipmentNone name.
                        if (pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingCompanyGroups.None.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingCompanyGroups.EquipmentEquipmentGroup.ToString() &&
                        pReportWebFilter.EquipmentSection.DisplayGrouping != GroupingEquipment.EquipmentNone.ToString())
                        {
                            pReportWebFilter.EquipmentSection.DisplayGrouping = GroupingEquipment.EquipmentNone.ToString();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads one entry of the display settings stored in a setting's XML. The result is an
        /// empty string when SettingValue is empty, when the deserialised object or its
        /// DisplaySettingsSection is null, or when no entry has the key. currentSetting itself is
        /// dereferenced without a check, so it must not be null. Keys are compared with ordinal
        /// string equality.
        /// </summary>
        public static string GetValueFromDisplaySettings(Setting currentSetting, string p_key)
        {
            string value = string.Empty;
            if (string.IsNullOrEmpty(currentSetting.SettingValue))
            {
                return value;
            }
            DefaultFilterWebSettings _userFilterWebSettings = currentSetting.SettingValue.FromXml<DefaultFilterWebSettings>();
            // The Any guard ensures that FirstOrDefault below finds an element, so reading .Value
            // cannot hit a null entry. With duplicate keys the first one in section order wins,
            // and a stored null Value is returned as null.
            if (_userFilterWebSettings != null && _userFilterWebSettings.DisplaySettingsSection != null && _userFilterWebSettings.DisplaySettingsSection.Any(x => x.Key == p_key))
            {
                value = _userFilterWebSettings.DisplaySettingsSection.FirstOrDefault(x => x.Key == p_key).Value;
            }
            return value;
        }

        /// <summary>
        /// Behaves like GetValueFromDisplaySettings, but first requires the stored text to begin
        /// with the DefaultFilterWebSettings root tag. Values holding some other XML document, or
        /// none, return empty before any parsing.
        /// </summary>
        public static string GetValueFromDisplaySettingsDB(Setting currentSetting, string p_key)
        {
            string value = string.Empty;
            if (string.IsNullOrEmpty(currentSetting.SettingValue))
            {
                return value;
            }
            // A value that starts with an XML declaration, whitespace or a different root element
            // fails this prefix check and yields an empty string even if it would deserialise.
            if (!currentSetting.SettingValue.StartsWith("<DefaultFilterWebSettings"))
            {
                return value;
            }
            DefaultFilterWebSettings _userFilterWebSettings = currentSetting.SettingValue.FromXml<DefaultFilterWebSettings>();
            if (_userFilterWebSettings != null && _userFilterWebSettings.DisplaySettingsSection != null && _userFilterWebSettings.DisplaySettingsSection.Any(x => x.Key == p_key))
            {
                value = _userFilterWebSettings.DisplaySettingsSection.FirstOrDefault(x => x.Key == p_key).Value;
            }
            return value;
        }

        /// <summary>
        /// Works out the concrete start and stop of the section's quick-select choice relative to
        /// p_dtNow. It first converts p_dtNow into the section's target time zone, then lets the
        /// interval object chosen by QuickSelectIntervalFactory do the calculation. A null section
        /// makes the call do nothing.
        /// </summary>
        public static void CalcQuickSelectDates(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow, bool p_adjustTimes = false)
        {                   
            if (p_timeframeSection == null)
            {
                return;
            }

            // The quick-select calculation runs on the clock time as seen in TargetTimeZone, so
            // that day, week and month boundaries fall in that zone rather than the server's zone.
            DateTime _tzBasedDtNow = adjustDateNowByTargetTimeZone(p_timeframeSection, p_dtNow);

            p_timeframeSection = DataContracts.Generic.Web.QuickSelectIntervalWeb.QuickSelectIntervalFactory.GetQuickSelectInterval(p_timeframeSection, _tzBasedDtNow, p_adjustTimes).CalcQuickSelectDates();
        }

        /// <summary>
        /// Treats p_dtNow as time in the server's own zone and converts it to the section's
        /// TargetTimeZone after passing that id through TimeHelper.GetTzdbWindowsMappingTZ. It
        /// returns only the clock part of the resulting DateTimeOffset, so the offset is dropped
        /// and callers get a plain DateTime in the target zone.
        /// </summary>
        private static DateTime adjustDateNowByTargetTimeZone(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow)
        {
            string _localTimeZone = TimeHelper.GetLocalTimeZoneId(); //gets the timezone of the server where the service is running
            string _targetTimeZone = TimeHelper.GetTzdbWindowsMappingTZ(p_timeframeSection.TargetTimeZone);
            System.DateTimeOffset _sysDateTimeOffset = TimeHelper.ConvertToDateTimeOffset(p_dtNow, _localTimeZone, _targetTimeZone);
            return _sysDateTimeOffset.DateTime;
        }

        /// <summary>
        /// Returns the given section, or, when it is null, a new section whose ClientTimeZone and
        /// TargetTimeZone are both set to the server's local time-zone id.
        /// </summary>
        private static DefaultWebTimeFrameSectionSettings validateTimeframeSection(DefaultWebTimeFrameSectionSettings p_timeframeSection)
        {
            if (p_timeframeSection == null)
            {                
                p_timeframeSection = new DefaultWebTimeFrameSectionSettings();
                p_timeframeSection.ClientTimeZone = TimeHelper.GetLocalTimeZoneId();
                p_timeframeSection.TargetTimeZone = TimeHelper.GetLocalTimeZoneId();
            }

            return p_timeframeSection;
        }

        /// <summary>
        /// Migrates an old single-value ReportFilter.QuickSelect into the section's pair of
        /// QuickSelectInterval (unit) and QuickSelect (choice within that unit). Once the section
        /// has a QuickSelectInterval the method returns early, so calling it again is harmless. A
        /// null section or report filter also makes it do nothing.
        /// </summary>
        public static void MigrateToQuickSelectInterval(DefaultWebTimeFrameSectionSettings p_timeframeSection, ReportFilter p_reportFilter)
        {
            if (p_timeframeSection == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(p_timeframeSection.QuickSelectInterval) == false)
            { 
                return;
            }

            if (p_reportFilter == null)
            {
                return;
            }

            // An empty old value is treated as None, and that None is written back into the
            // caller's ReportFilter as well.
            if (string.IsNullOrEmpty(p_reportFilter.QuickSelect))
            {
                p_reportFilter.QuickSelect = QuickSelect.None.ToString();
            }

            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
            // not a QuickSelect member, so an unrecognised stored string stops the migration.
            QuickSelect _currentQuickSelect = (QuickSelect)Enum.Parse(typeof(QuickSelect), p_reportFilter.QuickSelect);
            // A start day of null, 0 or 7 becomes Sunday. Any other number is cast to WeekDays and
            // stored as that member's name, or as the bare number if WeekDays has no such value.
            // The start and stop days are written before the switch, so they change even when the
            // switch sets nothing.
            p_timeframeSection.StartDay = (p_reportFilter.SelectedStartDay == null || p_reportFilter.SelectedStartDay == 7 || p_reportFilter.SelectedStartDay == 0) ? WeekDays.Sunday.ToString() : ((WeekDays)p_reportFilter.SelectedStartDay).ToString();
            // Same rule for the stop day, with Saturday as the default for null, 0 or 7.
            p_timeframeSection.StopDay = (p_reportFilter.SelectedStopDay == null || p_reportFilter.SelectedStopDay == 7 || p_reportFilter.SelectedStopDay == 0) ? WeekDays.Saturday.ToString() : ((WeekDays)p_reportFilter.SelectedStopDay).ToString();

            switch (_currentQuickSelect)
            {
                case QuickSelect.Today:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                    p_timeframeSection.QuickSelect = QuickSelect_Days.Today.ToString();
                    break;
                case QuickSelect.Yesterday:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                    p_timeframeSection.QuickSelect = QuickSelect_Days.Yesterday.ToString();
                    break;
                case QuickSelect.Last_2_Days:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                    // The fixed-count choices store the enum member's description text from
                    // GetDescription, while the named choices such as Today and Yesterday store
                    // the member name. Both forms end up in the same QuickSelect field.
                    p_timeframeSection.QuickSelect = ExtensionMethods.GetDescription(QuickSelect_Days.Last_2);
                    break;
                case QuickSelect.Last_3_Days:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                    p_timeframeSection.QuickSelect = ExtensionMethods.GetDescription(QuickSelect_Days.Last_3);
                    break;
                case QuickSelect.Last_5_Days:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                    p_timeframeSection.QuickSelect = ExtensionMethods.GetDescription(QuickSelect_Days.Last_5);
                    break;
                case QuickSelect.Last_7_Days:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                    p_timeframeSection.QuickSelect = ExtensionMethods.GetDescription(QuickSelect_Days.Last_7);
                    break;
                case QuickSelect.Last_10_Days:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                    p_timeframeSection.QuickSelect = ExtensionMethods.GetDescription(QuickSelect_Days.Last_10);
                    break;
                case QuickSelect.Last_30_Days:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                    p_timeframeSection.QuickSelect = ExtensionMethods.GetDescription(QuickSelect_Days.Last_30);
                    break;
                case QuickSelect.Last_Week:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Weeks.ToString();
                    p_timeframeSection.QuickSelect = QuickSelect_Weeks.Last_Week.ToString();
                    break;
                case QuickSelect.This_Week:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Weeks.ToString();
                    p_timeframeSection.QuickSelect = QuickSelect_Weeks.This_Week.ToString();
                    break;
                case QuickSelect.Last_Month:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Months.ToString();
                    p_timeframeSection.QuickSelect = QuickSelect_Months.Last_Month.ToString();
                    break;
                case QuickSelect.This_Month:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Months.ToString();
                    p_timeframeSection.QuickSelect = QuickSelect_Months.This_Month.ToString();
                    break;
                case QuickSelect.Last_Two_Months:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Months.ToString();
                    p_timeframeSection.QuickSelect = ExtensionMethods.GetDescription(QuickSelect_Months.Last_2);
                    break;
                case QuickSelect.Last_Quarter:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Quarters.ToString();
                    p_timeframeSection.QuickSelect = QuickSelect_Quarters.Last_Quarter.ToString();
                    break;
                case QuickSelect.This_Quarter:
                    p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Quarters.ToString();
                    p_timeframeSection.QuickSelect = QuickSelect_Quarters.This_Quarter.ToString();
                    break;
                // The old "last N days" form keeps its count in LastNumberOfPeriod. A positive
                // count is capped at 30, so "45" becomes "30" and "12" stays "12". Zero or a
                // negative count becomes Today. The literal words Today and Yesterday are also
                // accepted. Any other text, or an empty value, leaves QuickSelectInterval empty,
                // so a later call will try the migration again.
                case QuickSelect.Days:
                    if (!string.IsNullOrEmpty(p_reportFilter.LastNumberOfPeriod))
                    {
                        int _daysCount = 0;
                        if (int.TryParse(p_reportFilter.LastNumberOfPeriod, out _daysCount))
                        {
                            p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                            if (_daysCount > 0)
                            {                                
                                p_timeframeSection.QuickSelect = _daysCount > 30 ? "30" : _daysCount.ToString();
                            }
                            else
                            {
                                p_timeframeSection.QuickSelect = QuickSelect_Days.Today.ToString();
                            }
                        }
                        else if (p_reportFilter.LastNumberOfPeriod == "Today")
                        {
                            p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                            p_timeframeSection.QuickSelect = QuickSelect_Days.Today.ToString();
                        }
                        else if (p_reportFilter.LastNumberOfPeriod == "Yesterday")
                        {
                            p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                            p_timeframeSection.QuickSelect = QuickSelect_Days.Yesterday.ToString();
                        }
                    }
                    break;
                // Same idea for weeks, with a cap of 12: "20" becomes "12", "3" stays "3", and 0
                // or a negative count becomes This_Week. The literals This_Week and Last_Week map
                // to their members, and other text leaves the section unmigrated.
                case QuickSelect.Weeks:
                    if (!string.IsNullOrEmpty(p_reportFilter.LastNumberOfPeriod))
                    {
                        int _weeksCount = 0;
                        if (int.TryParse(p_reportFilter.LastNumberOfPeriod, out _weeksCount))
                        {
                            p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Weeks.ToString();
                            if (_weeksCount > 0)
                            {                                
                                p_timeframeSection.QuickSelect = _weeksCount == 0 || _weeksCount > 12 ? "12" : _weeksCount.ToString();
                            }
                            else
                            {
                                p_timeframeSection.QuickSelect = QuickSelect_Weeks.This_Week.ToString();
                            }
                        }
                        else if (p_reportFilter.LastNumberOfPeriod == "This_Week")
                        {
                            p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Weeks.ToString();
                            p_timeframeSection.QuickSelect = QuickSelect_Weeks.This_Week.ToString();
                        }
                        else if (p_reportFilter.LastNumberOfPeriod == "Last_Week")
                        {
                            p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Weeks.ToString();
                            p_timeframeSection.QuickSelect = QuickSelect_Weeks.Last_Week.ToString();
                        }
                    }
                    break;
                // QuickSelectInterval is known to be empty at this point because of the early
                // return above, so a custom range always migrates to Weeks/This_Week.
                case QuickSelect.None: // Custom
                    if (string.IsNullOrEmpty(p_timeframeSection.QuickSelectInterval))
                    {
                        p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Weeks.ToString();
                        p_timeframeSection.QuickSelect = QuickSelect_Weeks.This_Week.ToString();
                    }
                    break;
                // Any other old member not listed above ends up as Current/Day, again because the
                // interval is known to be empty here.
                default:
                    if (string.IsNullOrEmpty(p_timeframeSection.QuickSelectInterval))
                    {
                        p_timeframeSection.QuickSelectInterval = QuickSelectInterval.Current.ToString();
                        p_timeframeSection.QuickSelect = QuickSelect_Current.Day.ToString();
                    }
                    break;
            }
        }

        /// <summary>
        /// Each call returns a new instance filled with fixed defaults, so callers may change it
        /// freely without affecting the next caller. FirstLevelValue and SecondLevelValue receive
        /// the same number.
        /// </summary>
        public static ChartConfigMetricOptionsSettings GetMetricOptionsSettingsDefault()
        { 
            ChartConfigMetricOptionsSettings _metricOptionsSettings = new ChartConfigMetricOptionsSettings();
            _metricOptionsSettings.ChartType = 2;
            _metricOptionsSettings.OnTargetValue = 95;
            _metricOptionsSettings.FirstLevelValue = 80;
            _metricOptionsSettings.SecondLevelValue = 80;
            _metricOptionsSettings.SortBy = 1;
            return _metricOptionsSettings;
        }
        /// <summary>
        /// Picks the saved filters whose time frame section exists but has no QuickSelectInterval
        /// yet, which are the candidates for the quick-select migration. Null entries and entries
        /// with an empty Filter string are skipped. The returned list is new but holds the same
        /// UserFilter objects, and an empty input gives an empty list, never null.
        /// </summary>
        public static List<UserFilter> ProcessUserFilterToConvert(List<UserFilter> p_lstUserFilter)
        {
            List<UserFilter> _lstUserFilter = new List<UserFilter>();
            if (p_lstUserFilter == null || p_lstUserFilter.Count == 0)
            {
                return _lstUserFilter;
            }
            else
            {
                foreach (UserFilter _uFilter in p_lstUserFilter)
                {
                    if (_uFilter != null && !string.IsNullOrEmpty(_uFilter.Filter))
                    {
                        // Each filter's XML is deserialised only to be inspected. Nothing is
                        // written back here, so selecting a filter does not change it.
                        DefaultSharedWebSettingsContainer _dfSharedWSetting = _uFilter.Filter.FromXml<DefaultSharedWebSettingsContainer>();
                        if (_dfSharedWSetting.TimeFrameSection != null && string.IsNullOrEmpty(_dfSharedWSetting.TimeFrameSection.QuickSelectInterval))
                        {
                            _lstUserFilter.Add(_uFilter);
                            continue;
                        }
                    }
                }
            }
            return _lstUserFilter;
        }

        /// <summary>
        /// Picks filters whose shift section still uses the old fields: either a ShiftGroup other
        /// than "NONE" (compared case-insensitively, so "none" and "None" are also excluded by this
        /// test), or a non-empty ShiftIds list. Example: ShiftGroup "none" with two ShiftIds is
        /// still selected by the second test.
        /// </summary>
        public static List<UserFilter> ProcessShiftSectionFilterToConvert(List<UserFilter> p_lstUserFilter)
        {
            List<UserFilter> _lstUserFilter = new List<UserFilter>();
            if (p_lstUserFilter == null || p_lstUserFilter.Count == 0)
            {
                return _lstUserFilter;
            }
            else
            {
                foreach (UserFilter _uFilter in p_lstUserFilter)
                {
                    if (_uFilter != null && !string.IsNullOrEmpty(_uFilter.Filter))
                    {
                        DefaultSharedWebSettingsContainer _dfSharedWSetting = _uFilter.Filter.FromXml<DefaultSharedWebSettingsContainer>();                        

                        if (_dfSharedWSetting.ShiftSection != null && 
                            !string.IsNullOrEmpty(_dfSharedWSetting.ShiftSection.ShiftGroup) &&
                            !_dfSharedWSetting.ShiftSection.ShiftGroup.ToUpperInvariant().Equals("NONE"))
                        {
                            _lstUserFilter.Add(_uFilter);
                            continue;
                        }
                        else if (_dfSharedWSetting.ShiftSection != null && 
                            _dfSharedWSetting.ShiftSection.ShiftIds != null &&
                            _dfSharedWSetting.ShiftSection.ShiftIds.Count() > 0)
                        {
                            _lstUserFilter.Add(_uFilter);
                            continue;
                        }
                    }
                }
            }
            return _lstUserFilter;
        }

        /// <summary>
        /// Picks filters whose user section still holds UserGroupIds or UserIds. Unlike the shift
        /// and time frame selectors, this one deserialises the filter as
        /// DefaultWebSettingsContainer rather than the shared container type.
        /// </summary>
        public static List<UserFilter> ProcessUserSectionFilterToConvert(List<UserFilter> p_lstUserFilter)
        {
            List<UserFilter> _lstUserFilter = new List<UserFilter>();
            if (p_lstUserFilter == null || p_lstUserFilter.Count == 0)
            {
                return _lstUserFilter;
            }
            else
            {
                foreach (UserFilter _uFilter in p_lstUserFilter)
                {
                    if (_uFilter != null && !string.IsNullOrEmpty(_uFilter.Filter))
                    {
                        DefaultWebSettingsContainer _dfWSetting = _uFilter.Filter.FromXml<DefaultWebSettingsContainer>();
                        if (_dfWSetting.UserSection != null &&
                            _dfWSetting.UserSection.UserGroupIds != null && 
                            _dfWSetting.UserSection.UserGroupIds.Count() > 0)
                        {
                            _lstUserFilter.Add(_uFilter);
                            continue;
                        }
                        else if (_dfWSetting.UserSection != null &&
                            _dfWSetting.UserSection.UserIds != null &&
                            _dfWSetting.UserSection.UserIds.Count() > 0)
                        {
                            _lstUserFilter.Add(_uFilter);
                            continue;
                        }
                    }
                }
            }
            return _lstUserFilter;
        }

        /// <summary>
        /// Migrates one saved filter's time frame section in place and stores the re-serialised XML
        /// back into p_userSharedFilter.Filter. ConvertUserFilterTimelineSection writes a non-empty
        /// QuickSelectInterval on every path that returns normally, so the result is true whenever
        /// a time frame section exists. It is false when the filter is null, empty, or has no such
        /// section, and in those cases Filter is left as it was.
        /// </summary>
        public static bool IsConvertedQuickSelectHistoricalSharedWebFilter(UserFilter p_userSharedFilter)
        {
            bool _isConverted = false;

            if (p_userSharedFilter == null || string.IsNullOrEmpty(p_userSharedFilter.Filter))
            {
                return _isConverted;
            }
            else
            {
                DefaultSharedWebSettingsContainer _dfSharedWSetting = p_userSharedFilter.Filter.FromXml<DefaultSharedWebSettingsContainer>();
                if (_dfSharedWSetting != null && _dfSharedWSetting.TimeFrameSection != null)
                {
                    ConvertUserFilterTimelineSection(_dfSharedWSetting.TimeFrameSection);
                    p_userSharedFilter.Filter = _dfSharedWSetting.ToXml();
                    _isConverted = !string.IsNullOrEmpty(_dfSharedWSetting.TimeFrameSection.QuickSelectInterval);
                }
            }
            return _isConverted;
        }

        /// <summary>
        /// Rewrites the shift section using p_shiftList and saves the new XML into Filter. It
        /// returns true whenever a shift section exists, whether or not any field actually changed,
        /// and false without touching Filter otherwise.
        /// </summary>
        public static bool IsConvertedHistoricalShiftSectionWebFilter(UserFilter p_sectionFilter, List<Shift> p_shiftList)
        {
            bool _isConverted = false;

            if (p_sectionFilter == null || string.IsNullOrEmpty(p_sectionFilter.Filter))
            {
                return _isConverted;
            }
            else
            {
                DefaultSharedWebSettingsContainer _dfSharedWSetting = p_sectionFilter.Filter.FromXml<DefaultSharedWebSettingsContainer>();
                if (_dfSharedWSetting != null && _dfSharedWSetting.ShiftSection != null)
                {
                    ConvertUserFilterShiftSection(_dfSharedWSetting.ShiftSection, p_shiftList);
                    p_sectionFilter.Filter = _dfSharedWSetting.ToXml();
                    _isConverted = true;
                }
            }
            return _isConverted;
        }

        /// <summary>
        /// Rewrites the user section to the comma-joined id fields and saves the XML. It returns
        /// true whenever a user section exists. As with the selector above, the filter is read as
        /// DefaultWebSettingsContainer.
        /// </summary>
        public static bool IsConvertedHistoricalUserSectionWebFilter(UserFilter p_sectionFilter)
        {
            bool _isConverted = false;

            if (p_sectionFilter == null || string.IsNullOrEmpty(p_sectionFilter.Filter))
            {
                return _isConverted;
            }
            else
            {
                DefaultWebSettingsContainer _dfSharedWSetting = p_sectionFilter.Filter.FromXml<DefaultWebSettingsContainer>();
                if (_dfSharedWSetting != null && _dfSharedWSetting.UserSection != null)
                {
                    ConvertUserFilterUserSection(_dfSharedWSetting.UserSection);
                    p_sectionFilter.Filter = _dfSharedWSetting.ToXml();
                    _isConverted = true;
                }
            }
            return _isConverted;
        }

        /// <summary>
        /// Converts an old QuickSelectDate name into the QuickSelectInterval/QuickSelect pair.
        /// Empty or "None" maps to interval None with a null QuickSelect. Listed members map to
        /// their new unit. A valid member that is not listed falls to the Current/Day fallback. A
        /// name that is not a QuickSelectDate member makes Enum.Parse throw. On every path that
        /// completes, Period and LastNumberOfPeriod are cleared.
        /// </summary>
        public static void ConvertUserFilterTimelineSection(DefaultWebTimeFrameSectionSettings p_timeFrameSection)
        {
            bool _isConverted = false;
            if (p_timeFrameSection == null)
            {
                return;
            }

            // The check compares against the None name of QuickSelectInterval, so a stored "None"
            // is treated the same as an empty value.
            if (string.IsNullOrEmpty(p_timeFrameSection.QuickSelect) || p_timeFrameSection.QuickSelect == QuickSelectInterval.None.ToString())
            {
                p_timeFrameSection.QuickSelect = null;
                p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.None.ToString();
                _isConverted = true;
            }
            else
            {
                QuickSelectDate _quickSelectDate = (QuickSelectDate)Enum.Parse(typeof(QuickSelectDate), p_timeFrameSection.QuickSelect);
                switch (_quickSelectDate)
                {
                    case QuickSelectDate.Last_Hour:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Hours.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Hours.Last_Hour.ToString();
                        _isConverted = true;
                        break;
                    case QuickSelectDate.This_Hour:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Hours.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Hours.This_Hour.ToString();
                        _isConverted = true;
                        break;

                    case QuickSelectDate.CurrentShift:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Current.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Current.Shift.ToString();
                        _isConverted = true;
                        break;
                    case QuickSelectDate.Yesterday:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Days.Yesterday.ToString();
                        _isConverted = true;
                        break;
                    case QuickSelectDate.Today:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Days.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Days.Today.ToString();
                        _isConverted = true;
                        break;
                    case QuickSelectDate.Last_Week:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Weeks.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Weeks.Last_Week.ToString();
                        // Week-based choices need a week span, so an empty StartDay or StopDay is
                        // given Sunday or Saturday. Days already stored are kept.
                        p_timeFrameSection.StartDay = string.IsNullOrEmpty(p_timeFrameSection.StartDay) ? WeekDays.Sunday.ToString() : p_timeFrameSection.StartDay;
                        p_timeFrameSection.StopDay = string.IsNullOrEmpty(p_timeFrameSection.StopDay) ? WeekDays.Saturday.ToString() : p_timeFrameSection.StopDay;
                        _isConverted = true;
                        break;
                    case QuickSelectDate.This_Week:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Weeks.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Weeks.This_Week.ToString();
                        p_timeFrameSection.StartDay = string.IsNullOrEmpty(p_timeFrameSection.StartDay) ? WeekDays.Sunday.ToString() : p_timeFrameSection.StartDay;
                        p_timeFrameSection.StopDay = string.IsNullOrEmpty(p_timeFrameSection.StopDay) ? WeekDays.Saturday.ToString() : p_timeFrameSection.StopDay;
                        _isConverted = true;
                        break;
                    case QuickSelectDate.Last_Month:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Months.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Months.Last_Month.ToString();
                        _isConverted = true;
                        break;
                    case QuickSelectDate.This_Month:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Months.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Months.This_Month.ToString();
                        _isConverted = true;
                        break;
                    case QuickSelectDate.Last_Quarter:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Quarters.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Quarters.Last_Quarter.ToString();
                        _isConverted = true;
                        break;
                    case QuickSelectDate.This_Quarter:
                        p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Quarters.ToString();
                        p_timeFrameSection.QuickSelect = QuickSelect_Quarters.This_Quarter.ToString();
                        _isConverted = true;
                        break;
                    default:
                        break;
                }
            }

            // This catches members that reached the default case, for example any QuickSelectDate
            // value other than those listed. They become the current day.
            if (_isConverted == false)
            {
                p_timeFrameSection.QuickSelectInterval = QuickSelectInterval.Current.ToString();
                p_timeFrameSection.QuickSelect = QuickSelect_Current.Day.ToString();
                _isConverted = true;
            }

            // Every branch above leaves _isConverted true, so this block runs on each completed
            // call and the old Period and LastNumberOfPeriod values never survive a conversion.
            if (_isConverted)
            {
                p_timeFrameSection.Period = null;
                p_timeFrameSection.LastNumberOfPeriod = null;
            }
        }

        /// <summary>
        /// Replaces the old ShiftGroup/ShiftIds pair with ShiftGroupId/ShiftIdsFilter. The group id
        /// is looked up from the first shift id in p_shiftList. Example: ShiftIds ["7","9"], where
        /// shift 7 belongs to group 3, gives ShiftGroupId "3" and ShiftIdsFilter built by
        /// StringHelper from "7" and "9". With no shift list, the new fields are cleared and the
        /// old fields are left as they were.
        /// </summary>
        public static void ConvertUserFilterShiftSection(DefaultWebShiftSectionSettings p_webShiftSection, List<Shift> p_shiftList)
        {
            if (p_webShiftSection == null)
            {
                return;
            }

            if (p_shiftList != null && p_shiftList.Count > 0)
            { 
                // Only the first id is used to find the group, and only when a ShiftGroup name is
                // present. If that id is not numeric or is not in the list, ShiftGroupId keeps
                // whatever value it already had.
                if (!string.IsNullOrEmpty(p_webShiftSection.ShiftGroup) && p_webShiftSection.ShiftIds != null && p_webShiftSection.ShiftIds.Count() > 0)
                {
                    int shiftId = 0;
                    if (int.TryParse(p_webShiftSection.ShiftIds[0], out shiftId))
                    {
                        Shift _Shift = p_shiftList.Where(x => x.ShiftId == shiftId).FirstOrDefault();
                        if (_Shift != null)
                        {
                            p_webShiftSection.ShiftGroupId = _Shift.ShiftGroupId.ToString();
                        }
                    }
                }

                if (p_webShiftSection.ShiftIds != null && p_webShiftSection.ShiftIds.Count() > 0)
                {
                    p_webShiftSection.ShiftIdsFilter = StringHelper.ConvertListStringToCommaSeparated(p_webShiftSection.ShiftIds.ToList());
                }

                // The old fields are cleared only after both new values have been derived from
                // them. Moving these lines earlier would lose the ids before they are read.
                p_webShiftSection.ShiftIds = null;
                p_webShiftSection.ShiftGroup = null;

                // The new fields are kept only as a pair. Example: ShiftIds present but ShiftGroup
                // empty means no group lookup happens, so unless ShiftGroupId was already set,
                // both new fields end up null.
                if (string.IsNullOrEmpty(p_webShiftSection.ShiftGroupId) || string.IsNullOrEmpty(p_webShiftSection.ShiftIdsFilter))
                {
                    p_webShiftSection.ShiftGroupId = null;
                    p_webShiftSection.ShiftIdsFilter = null;
                }
            }
            else
            {
                // Without a shift list no group can be resolved, so any new-style values are
                // removed. The old ShiftIds and ShiftGroup remain for a later conversion attempt.
                p_webShiftSection.ShiftGroupId = null;
                p_webShiftSection.ShiftIdsFilter = null;
            }
        }

        /// <summary>
        /// Moves the UserGroupIds and UserIds lists into comma-joined string fields and then nulls
        /// both lists. Unlike the shift conversion, either string may stand alone. If a list is
        /// null or empty, any existing string field of that kind is kept. Only when both strings
        /// end up empty are they normalised to null, so empty strings do not get serialised.
        /// </summary>
        public static void ConvertUserFilterUserSection(DefaultWebUserSectionSettings p_webUserSection)
        {
            if (p_webUserSection == null)
            {
                return;
            }

            if (p_webUserSection.UserGroupIds != null && p_webUserSection.UserGroupIds.Count() > 0)
            {
                p_webUserSection.UserGroupIdsFilter = StringHelper.ConvertListStringToCommaSeparated(p_webUserSection.UserGroupIds.ToList());
            }

            if (p_webUserSection.UserIds != null && p_webUserSection.UserIds.Count() > 0)
            {
                p_webUserSection.UserIdsFilter = StringHelper.ConvertListStringToCommaSeparated(p_webUserSection.UserIds.ToList());
            }

            p_webUserSection.UserGroupIds = null;
            p_webUserSection.UserIds = null;

            if (string.IsNullOrEmpty(p_webUserSection.UserGroupIdsFilter) && string.IsNullOrEmpty(p_webUserSection.UserIdsFilter))
            {
                p_webUserSection.UserGroupIdsFilter = null;
                p_webUserSection.UserIdsFilter = null;
            }
        }

        /// <summary>
        /// Maps a real-time chart's reset interval onto the section and returns the same section
        /// object. Rolling uses Rolling_Hours, Set_Interval uses Set_Interval and also copies the
        /// interval start time, and Current_Shift uses Current/Shift. Any other value leaves the
        /// section unchanged. A null chart filter returns the section untouched, but for a matched
        /// type the section itself must be non-null.
        /// </summary>
        public static DefaultWebTimeFrameSectionSettings ApplyQuickSelectIntervalFromRTVChartFilter(RTVChartFilter m_rtvChartFilter, DefaultWebTimeFrameSectionSettings p_defWebSectionSettings)
        {
            if (m_rtvChartFilter == null)
            {
                return p_defWebSectionSettings;
            }

            ResetIntervalTypes _rst = (ResetIntervalTypes)m_rtvChartFilter.ResetIntervalType;
            switch (_rst)
            {
                case ResetIntervalTypes.Rolling:
                    p_defWebSectionSettings.QuickSelectInterval = QuickSelectInterval.Rolling_Hours.ToString();
                    p_defWebSectionSettings.QuickSelect = GetQuickSelect_RollingHours(m_rtvChartFilter.RollingIntervalHours);
                    break;
                case ResetIntervalTypes.Set_Interval:
                    p_defWebSectionSettings.QuickSelectInterval = QuickSelectInterval.Set_Interval.ToString();
                    // The Set_Interval choice is also derived from RollingIntervalHours, through
                    // the set-interval enum lookup.
                    p_defWebSectionSettings.QuickSelect = GetQuickSelect_SetIntervals(m_rtvChartFilter.RollingIntervalHours);
                    p_defWebSectionSettings.StartDateTime = m_rtvChartFilter.SetIntervalStartTime;
                    break;
                case ResetIntervalTypes.Current_Shift:
                    p_defWebSectionSettings.QuickSelectInterval = QuickSelectInterval.Current.ToString();
                    p_defWebSectionSettings.QuickSelect = QuickSelect_Current.Shift.ToString();
                    break;
                default:
                    break;
            }
            return p_defWebSectionSettings;
        }

        /// <summary>
        /// Searches QuickSelect_RollingHours for the member whose description text equals the hour
        /// count written as a decimal string, and returns that member's numeric value plus one as a
        /// string. Example: if a member with value 3 had the description "6", an input of 6 would
        /// return "4". When no description matches, the fixed string "11" is returned.
        /// </summary>
        public static string GetQuickSelect_RollingHours(int p_rollingIntervalHours)
        {
            foreach (QuickSelect_RollingHours item in Enum.GetValues(typeof(QuickSelect_RollingHours)))
            {
                if (item.GetDescription().Equals(p_rollingIntervalHours.ToString()))
                {
                    return ((int)item + 1).ToString();
                }
            }
            return 11.ToString();
        }

        /// <summary>
        /// Same lookup over QuickSelect_SetIntervals, with the same plus-one result and the same
        /// "11" fallback.
        /// </summary>
        public static string GetQuickSelect_SetIntervals(int p_rollingIntervalHours)
        {
            foreach (QuickSelect_SetIntervals item in Enum.GetValues(typeof(QuickSelect_SetIntervals)))
            {
                if (item.GetDescription().Equals(p_rollingIntervalHours.ToString()))
                {
                    return ((int)item + 1).ToString();
                }
            }
            return 11.ToString();
        }

        /// <summary>
        /// Builds the grid column list in two groups, each sorted by Ordinal. First come the fixed
        /// columns (id other than 25 and no VariableName), whose Value is the RTVColumns resource
        /// key. Then come the variable columns (id 25 or a VariableName set), whose Value is the
        /// VariableName and whose DisplayName is the Description. The two filters are exact
        /// complements, so each input column appears once. Example: ordinals 1 fixed, 2 variable, 3
        /// fixed give the output order 1, 3, 2. Key is "1" for selected columns and "0" otherwise.
        /// </summary>
        public static List<KeyValueOrdinal> ConvertToRTVColumns(List<RTVGridColumns> p_rtvGridColumns)
        {
            List<KeyValueOrdinal> _lstKeyValueOrdinal = new List<KeyValueOrdinal>();
            if (p_rtvGridColumns == null)
            {
                return _lstKeyValueOrdinal;
            }

            foreach (RTVGridColumns item in p_rtvGridColumns.Where(x => x.RTVColumnId != 25 && x.VariableName == null).OrderBy(x => x.Ordinal).ToList())
            {
                KeyValueOrdinal _rtvKeyValueOrdinal = new KeyValueOrdinal
                {
                    Ordinal = item.Ordinal,
                    Key = item.IsSelected ? "1" : "0",
                    Value = ((RTVColumns)item.RTVColumnId).GetResourceKey(),
                    DisplayName = null
                };
                _lstKeyValueOrdinal.Add(_rtvKeyValueOrdinal);
            }

            // A column with id 25 but no VariableName lands here with a null Value, because only
            // the variable name is copied in this group.
            foreach (RTVGridColumns item in p_rtvGridColumns.Where(x => x.RTVColumnId == 25 || x.VariableName != null).OrderBy(x => x.Ordinal).ToList())
            {
                KeyValueOrdinal _rtvKeyValueOrdinal = new KeyValueOrdinal
                {
                    Ordinal = item.Ordinal,
                    Key = item.IsSelected ? "1" : "0",
                    Value = item.VariableName,
                    DisplayName = item.Description
                };
                _lstKeyValueOrdinal.Add(_rtvKeyValueOrdinal);
            }
            return _lstKeyValueOrdinal;
        }

        /// <summary>
        /// Unlike ConvertToRTVColumns, this has a single pass: id 25 columns are dropped entirely
        /// and VariableName is ignored. Every other id is cast to RTVOEEColumns to look up its
        /// resource key, ordered by Ordinal.
        /// </summary>
        public static List<KeyValueOrdinal> ConvertToRTVOEEColumns(List<RTVGridColumns> p_rtvGridColumns)
        {
            List<KeyValueOrdinal> _lstKeyValueOrdinal = new List<KeyValueOrdinal>();
            if (p_rtvGridColumns == null)
            {
                return _lstKeyValueOrdinal;
            }

            foreach (RTVGridColumns item in p_rtvGridColumns.Where(x => x.RTVColumnId != 25).OrderBy(x => x.Ordinal).ToList())
            {
                KeyValueOrdinal _rtvKeyValueOrdinal = new KeyValueOrdinal
                {
                    Ordinal = item.Ordinal,
                    Key = item.IsSelected ? "1" : "0",
                    Value = ((RTVOEEColumns)item.RTVColumnId).GetResourceKey(),
                    DisplayName = null
                };
                _lstKeyValueOrdinal.Add(_rtvKeyValueOrdinal);
            }
            return _lstKeyValueOrdinal;
        }

        /// <summary>
        /// Same single-pass mapping as the OEE list, but with ids resolved through RTVAlarmColumns.
        /// </summary>
        public static List<KeyValueOrdinal> ConvertToRTVAlarmGridColumns(List<RTVGridColumns> p_rtvGridColumns)
        {
            List<KeyValueOrdinal> _lstKeyValueOrdinal = new List<KeyValueOrdinal>();
            if (p_rtvGridColumns == null)
            {
                return _lstKeyValueOrdinal;
            }

            foreach (RTVGridColumns item in p_rtvGridColumns.Where(x => x.RTVColumnId != 25).OrderBy(x => x.Ordinal).ToList())
            {
                KeyValueOrdinal _rtvKeyValueOrdinal = new KeyValueOrdinal
                {
                    Ordinal = item.Ordinal,
                    Key = item.IsSelected ? "1" : "0",
                    Value = ((RTVAlarmColumns)item.RTVColumnId).GetResourceKey(),
                    DisplayName = null
                };
                _lstKeyValueOrdinal.Add(_rtvKeyValueOrdinal);
            }
            return _lstKeyValueOrdinal;
        }

        /// <summary>
        /// Fills in the section's time zones. When the section has no TargetTimeZone, both zones
        /// are copied from the saved section. Otherwise ClientTimeZone is overwritten with the
        /// section's own TargetTimeZone and the saved section is ignored. If either argument is
        /// null, nothing changes.
        /// </summary>
        public static void SetTimeZoneToTimeZoneSection(DefaultWebTimeFrameSectionSettings p_defaultWebTimeFrameSection, WebSavedTimeFrameSection p_webSavedTimeFrameSection)
        {
            if (p_defaultWebTimeFrameSection == null)
            {
                return;
            }

            if (p_webSavedTimeFrameSection == null)
            {
                return;
            }

            // An empty target zone is the only case in which the saved ClientTimeZone is used.
            // Once a target zone exists, client and target always end up equal.
            if (string.IsNullOrEmpty(p_defaultWebTimeFrameSection.TargetTimeZone))
            {
                p_defaultWebTimeFrameSection.ClientTimeZone = p_webSavedTimeFrameSection.ClientTimeZone;
                p_defaultWebTimeFrameSection.TargetTimeZone = p_webSavedTimeFrameSection.TargetTimeZone;
            }
            else
            {
                p_defaultWebTimeFrameSection.ClientTimeZone = p_defaultWebTimeFrameSection.TargetTimeZone;
            }
        }

        /// <summary>
        /// Maps a report number to its default duration display format: 2 for the first listed
        /// group, 3 for 49 and 55, and null for every other report, which leaves the choice to the
        /// caller.
        /// </summary>
        public static int? SetDefaultDurationDisplayFormat(int p_report)
        {
            int? _durationDisplayFmtDefault = null;
            if (p_report == 4 || p_report == 5 || p_report == 6 ||
                            p_report == 8 || p_report == 50 || p_report == 54 ||
                            p_report == 57 || p_report == 17)
            {                
                _durationDisplayFmtDefault = 2;
            }
            else if (p_report == 49 || p_report == 55)
            {
                _durationDisplayFmtDefault = 3;
            }
            return _durationDisplayFmtDefault;
        }

        /// <summary>
        /// Normalises IncludeCurrentPeriod to Yes or No. It becomes No when the interval or quick
        /// select is missing, or when the stored value is anything other than Yes or No (compared
        /// case-insensitively). For a parsable interval, a count of 0 read from the chosen member's
        /// description also forces No. Otherwise the stored value is kept as it was written, so
        /// "yes" keeps its lower-case form.
        /// </summary>
        public static void GetIncludeCurrentPeriod(DefaultWebTimeFrameSectionSettings pdefaultSection)
        {
            if (pdefaultSection == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(pdefaultSection.QuickSelectInterval) || string.IsNullOrEmpty(pdefaultSection.QuickSelect))
            {
                pdefaultSection.IncludeCurrentPeriod = YesOrNo.No.ToString();
                return;
            }

            // The check is case-insensitive, so "YES" and "no" pass and keep their original
            // spelling. Text such as "true" is replaced by No.
            if (string.IsNullOrEmpty(pdefaultSection.IncludeCurrentPeriod) || (!String.IsNullOrEmpty(pdefaultSection.IncludeCurrentPeriod) && !pdefaultSection.IncludeCurrentPeriod.ToUpperInvariant().Equals(YesOrNo.Yes.ToString().ToUpperInvariant()) && !pdefaultSection.IncludeCurrentPeriod.ToUpperInvariant().Equals(YesOrNo.No.ToString().ToUpperInvariant())))
            {
                pdefaultSection.IncludeCurrentPeriod = YesOrNo.No.ToString();
                return;
            }

            QuickSelectInterval _quickSelectInterval = QuickSelectInterval.None;

            // Enum.TryParse here ignores case. If the interval text is not a QuickSelectInterval
            // name, the method ends and leaves the existing Yes or No as it was.
            if (Enum.TryParse(pdefaultSection.QuickSelectInterval, true, out _quickSelectInterval))
            {
                // The count stays 0 for intervals without a case below, such as Current,
                // Rolling_Hours or Set_Interval. For those the check after the switch therefore
                // always sets No.
                int _countPeriod = 0;
                switch (_quickSelectInterval)
                {
                    case QuickSelectInterval.Hours:
                        QuickSelect_Hours _quickSelect_Hours = QuickSelect_Hours.This_Hour;
                        if (Enum.TryParse(pdefaultSection.QuickSelect, true, out _quickSelect_Hours))
                        {
                            // The period count comes from the member's description text. Named
                            // choices whose description is not an integer make int.TryParse leave
                            // the count at 0, so they get No.
                            int.TryParse(_quickSelect_Hours.GetDescription(), out _countPeriod);
                        }
                        break;
                    case QuickSelectInterval.Days:
                        QuickSelect_Days _quickSelect_Days = QuickSelect_Days.Today;
                        if (Enum.TryParse(pdefaultSection.QuickSelect, true, out _quickSelect_Days))
                        {
                            int.TryParse(_quickSelect_Days.GetDescription(), out _countPeriod);
                        }
                        break;
                    case QuickSelectInterval.Weeks:
                        QuickSelect_Weeks _quickSelect_Weeks = QuickSelect_Weeks.This_Week;
                        if (Enum.TryParse(pdefaultSection.QuickSelect, true, out _quickSelect_Weeks))
                        {
                            int.TryParse(_quickSelect_Weeks.GetDescription(), out _countPeriod);
                        }

                        break;
                    case QuickSelectInterval.Months:
                        QuickSelect_Months _quickSelect_Months = QuickSelect_Months.This_Month;
                        if (Enum.TryParse(pdefaultSection.QuickSelect, true, out _quickSelect_Months))
                        {
                            int.TryParse(_quickSelect_Months.GetDescription(), out _countPeriod);
                        }

                        break;
                    case QuickSelectInterval.Quarters:
                        QuickSelect_Quarters _quickSelect_Quarters = QuickSelect_Quarters.This_Quarter;
                        if (Enum.TryParse(pdefaultSection.QuickSelect, true, out _quickSelect_Quarters))
                        {
                            int.TryParse(_quickSelect_Quarters.GetDescription(), out _countPeriod);
                        }

                        break;
                }

                // Only a non-zero count lets the stored Yes stand. Example: a Days choice whose
                // description parses as 7 keeps Yes, while one whose description does not parse is
                // forced to No.
                if (_countPeriod == 0)
                {
                    pdefaultSection.IncludeCurrentPeriod = YesOrNo.No.ToString();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the earliest StartTime in the list, or DateTimeOffset.MinValue for a null or
        /// empty list, so callers can tell that no range exists. Elements are sorted by StartTime,
        /// so none of them may be null.
        /// </summary>
        public static DateTimeOffset GetMinStartDateTimeFilter(List<PerPeriodData> p_lstShiftPerPeriodDateRange)
        {
            DateTimeOffset _minStartDateTimeFilter = DateTimeOffset.MinValue;

            if (p_lstShiftPerPeriodDateRange == null || p_lstShiftPerPeriodDateRange.Count == 0)
            {
                return _minStartDateTimeFilter;
            }

            return p_lstShiftPerPeriodDateRange.OrderBy(x => x.StartTime).FirstOrDefault().StartTime;
        }

        /// <summary>
        /// Like the single-argument overload, but converts the earliest start into
        /// p_filterTimeZone. An empty zone id returns MinValue instead of the unconverted earliest
        /// start.
        /// </summary>
        public static DateTimeOffset GetMinStartDateTimeFilter(List<PerPeriodData> p_lstShiftPerPeriodDateRange, string p_filterTimeZone)
        {
            DateTimeOffset _minStartDateTimeFilter = DateTimeOffset.MinValue;

            if (p_lstShiftPerPeriodDateRange == null || p_lstShiftPerPeriodDateRange.Count == 0)
            {
                return _minStartDateTimeFilter;
            }

            if (string.IsNullOrEmpty(p_filterTimeZone))
            {
                return _minStartDateTimeFilter;
            }

            return TimeHelper.ConvertDateTimeOffsetToTimeZoneId(p_lstShiftPerPeriodDateRange.OrderBy(x => x.StartTime).FirstOrDefault().StartTime, p_filterTimeZone);
        }

        /// <summary>
        /// Returns the latest StopTime, or DateTimeOffset.MaxValue for a null or empty list, which
        /// is the opposite bound from the start-time version.
        /// </summary>
        public static DateTimeOffset GetMaxStopDateTimeFilter(List<PerPeriodData> p_lstShiftPerPeriodDateRange)
        {
            DateTimeOffset _maxStopDateTimeFilter = DateTimeOffset.MaxValue;
            if (p_lstShiftPerPeriodDateRange == null || p_lstShiftPerPeriodDateRange.Count == 0)
            {
                return _maxStopDateTimeFilter;
            }

            return p_lstShiftPerPeriodDateRange.OrderByDescending(x => x.StopTime).FirstOrDefault().StopTime;
        }

        /// <summary>
        /// Same as the overload above, plus conversion of the latest stop into p_filterTimeZone. An
        /// empty zone id returns MaxValue.
        /// </summary>
        public static DateTimeOffset GetMaxStopDateTimeFilter(List<PerPeriodData> p_lstShiftPerPeriodDateRange, string p_filterTimeZone)
        {
            DateTimeOffset _maxStopDateTimeFilter = DateTimeOffset.MaxValue;
            if (p_lstShiftPerPeriodDateRange == null || p_lstShiftPerPeriodDateRange.Count == 0)
            {
                return _maxStopDateTimeFilter;
            }

            if (string.IsNullOrEmpty(p_filterTimeZone))
            {
                return _maxStopDateTimeFilter;
            }

            return TimeHelper.ConvertDateTimeOffsetToTimeZoneId(p_lstShiftPerPeriodDateRange.OrderByDescending(x => x.StopTime).FirstOrDefault().StopTime, p_filterTimeZone);
        }

        /// <summary>
        /// Returns true only for a non-empty IncludeCurrentPeriod equal to Yes, ignoring case. A
        /// null section, an empty value or any other text gives false.
        /// </summary>
        public static bool IsIncludeCurrentPeriod(DefaultWebTimeFrameSectionSettings timeFrameSection)
        {
            bool _isIncludeCurrentPeriod = false;

            if (timeFrameSection != null && !string.IsNullOrEmpty(timeFrameSection.IncludeCurrentPeriod))
            {
                if (timeFrameSection.IncludeCurrentPeriod.ToUpperInvariant().Equals(YesOrNo.Yes.ToString().ToUpperInvariant()))
                {
                    _isIncludeCurrentPeriod = true;
                }
            }

            return _isIncludeCurrentPeriod;
        }

        /// <summary>
        /// Builds a real-time status chart filter from a report filter. The two listed report types
        /// are first rewritten to EquipmentStatusGrid on the caller's ReportFilter itself, so that
        /// change remains after the call. An unparsable ReportType leaves RTVChart at its default
        /// value. p_reportFilter must not be null.
        /// </summary>
        public static RTVChartFilter ConvertReportFilterToRTLStatusRTVChart(ReportFilter p_reportFilter)
        {
            RTVChartFilter _rtvChartFilter = new RTVChartFilter();

            if (p_reportFilter.ReportType == ECharts.RTV_Equipment_Status_Grid.ToString() ||
                p_reportFilter.ReportType == ECharts.Summation_List_View.ToString())
            {
                p_reportFilter.ReportType = RTVCharts.EquipmentStatusGrid.ToString();
            }

            RTVCharts _rtvCharts;
            if (Enum.TryParse(p_reportFilter.ReportType, out _rtvCharts))
            {
                _rtvChartFilter.RTVChart = (int)_rtvCharts;
            }
            _rtvChartFilter.ClientTimeZoneId = p_reportFilter.ClientTimeZoneId;
            _rtvChartFilter.FilterGrouping = p_reportFilter.FilterGrouping;

            // && binds tighter than ||, so "all equipment" is true when the list exists and is
            // empty, or when the flag is set. A null list with the flag off gives false.
            _rtvChartFilter.IncludeAllEquipment = (p_reportFilter.EquipmentsList != null && p_reportFilter.EquipmentsList.Count == 0 || p_reportFilter.IncludeAllEquipment);

            _rtvChartFilter.ReportGroupsList = p_reportFilter.ReportGroupsList;
            _rtvChartFilter.EquipmentsList = p_reportFilter.EquipmentsList;
            // All statuses count as included only when the cycle, planned and unplanned "all"
            // flags are all set.
            _rtvChartFilter.IncludeAllEquipmentStatus = p_reportFilter.AllCycleSpecificStatus && p_reportFilter.AllPlannedDowntimeSpecificStatus && p_reportFilter.AllUnplannedDowntimeSpecificStatus;

            _rtvChartFilter.EquipmentStatus = new List<int>();
            // The status list always holds every EquipmentStatusTypes value except 0, whatever the
            // report filter selects. The specific selections are carried separately further down.
            foreach (EquipmentStatusTypes item in Enum.GetValues(typeof(EquipmentStatusTypes)))
            {
                if ((int)item != 0)
                {
                    _rtvChartFilter.EquipmentStatus.Add((int)item);
                }
            }

            // Without saved sorting, a default with an empty ordinal list and SortTypeId 1 is
            // used, so ChartSortingOptionsSettings is never null on the result.
            if (p_reportFilter.SortingOptionsSettings != null)
            {
                _rtvChartFilter.ChartSortingOptionsSettings = p_reportFilter.SortingOptionsSettings;
            }
            else
            {
                List<int> _listOrdinals = new List<int>();
                _rtvChartFilter.ChartSortingOptionsSettings = new ChartSortingOptionsSettings
                {
                    ListOrdinals = _listOrdinals,
                    SortTypeId = 1
                };
            }

            _rtvChartFilter.ResetIntervalType = p_reportFilter.ResetIntervalType;
            _rtvChartFilter.RollingIntervalHours = p_reportFilter.ResetIntervalHours;
            _rtvChartFilter.PartCounterTypeId = 3;
            // Start and stop come from the server's local clock and are formatted with the current
            // culture. Example: ResetIntervalHours 8 gives a start eight hours before the stop.
            _rtvChartFilter.StartDateTime = (DateTime.Now.AddHours((p_reportFilter.ResetIntervalHours * -1))).ToString();
            _rtvChartFilter.StopDateTime = DateTime.Now.ToString();
            // The client's current time is worked out separately in ClientTimeZoneId and stored as
            // text, in contrast to the server-local start and stop above.
            System.DateTimeOffset _currentClientDateTime = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(DateTimeOffset.Now, _rtvChartFilter.ClientTimeZoneId);
            _rtvChartFilter.CurrentClientDateTime = _currentClientDateTime.DateTime.ToString();
            _rtvChartFilter.UseCache = p_reportFilter.UseCache;

            _rtvChartFilter.AllCycleSpecificStatus = p_reportFilter.AllCycleSpecificStatus;
            _rtvChartFilter.CycleSpecificStatusId = StringHelper.ConvertCommaSeparatedToListInt(p_reportFilter.CycleSpecificList);
            // A null status string maps to General. Any other value must exactly match an
            // EquipmentStatuses name, or Enum.Parse throws and no chart filter is returned. The
            // same rule applies to the planned and unplanned statuses below.
            _rtvChartFilter.CycleStatus = p_reportFilter.CycleStatus == null ? (int)EquipmentStatuses.General : (int)(EquipmentStatuses)Enum.Parse(typeof(EquipmentStatuses), p_reportFilter.CycleStatus);
            _rtvChartFilter.AllPlannedDowntimeSpecificStatus = p_reportFilter.AllPlannedDowntimeSpecificStatus;
            _rtvChartFilter.PlannedDowntimeSpecificStatusId = StringHelper.ConvertCommaSeparatedToListInt(p_reportFilter.PlannedDowntimeSpecificList);
            _rtvChartFilter.PlannedDowntimeStatus = p_reportFilter.PlannedDowntimeStatus == null ? (int)EquipmentStatuses.General : (int)(EquipmentStatuses)Enum.Parse(typeof(EquipmentStatuses), p_reportFilter.PlannedDowntimeStatus);
            _rtvChartFilter.AllUnplannedDowntimeSpecificStatus = p_reportFilter.AllUnplannedDowntimeSpecificStatus;
            _rtvChartFilter.UnplannedDowntimeSpecificStatusId = StringHelper.ConvertCommaSeparatedToListInt(p_reportFilter.UnplannedDowntimeSpecificList);
            _rtvChartFilter.UnplannedDowntimeStatus = p_reportFilter.UnplannedDowntimeStatus == null ? (int)EquipmentStatuses.General : (int)(EquipmentStatuses)Enum.Parse(typeof(EquipmentStatuses), p_reportFilter.UnplannedDowntimeStatus);
            _rtvChartFilter.UnknownDowntimeId = p_reportFilter.UnknownDowntimeId;
            _rtvChartFilter.IsUnknownDowntimeChecked = p_reportFilter.IsUnknownDowntimeChecked;
            _rtvChartFilter.MetricOptionsSettings = p_reportFilter.MetricOptionsSettings;
            // ToLongTimeString formats with the current culture, so the text of the start time
            // depends on the server's culture settings.
            _rtvChartFilter.SetIntervalStartTime = p_reportFilter.SetIntervalStartTime.ToLongTimeString();
            _rtvChartFilter.SetIntervalHours = p_reportFilter.ResetIntervalHours;
            _rtvChartFilter.UseDynamicallyMapping = p_reportFilter.UseDynamicallyMapping;

            return _rtvChartFilter;
        }

        /// <summary>
        /// Builds a summation list chart filter. Compared with the status chart version, it does
        /// not change ReportType or set RTVChart, it copies DisplayGrouping, takes the start and
        /// stop from the report filter in ISO format, copies PartCountTypeId and the selected
        /// status filters, and does not fill EquipmentStatus or IncludeAllEquipmentStatus. Status
        /// strings follow the same Enum.Parse rules.
        /// </summary>
        public static RTVChartFilter ConvertReportFilterToSummationListViewRTVChart(ReportFilter p_reportFilter)
        {
            RTVChartFilter _rtvChartFilter = new RTVChartFilter();

            _rtvChartFilter.UseDynamicallyMapping = p_reportFilter.UseDynamicallyMapping;
            _rtvChartFilter.MergePartCountTypes = false;
            _rtvChartFilter.ClientTimeZoneId = p_reportFilter.ClientTimeZoneId;
            _rtvChartFilter.FilterGrouping = p_reportFilter.FilterGrouping;
            _rtvChartFilter.DisplayGrouping = p_reportFilter.DisplayGrouping;

            _rtvChartFilter.IncludeAllEquipment = (p_reportFilter.EquipmentsList != null && p_reportFilter.EquipmentsList.Count == 0 || p_reportFilter.IncludeAllEquipment);

            _rtvChartFilter.ReportGroupsList = p_reportFilter.ReportGroupsList;
            _rtvChartFilter.EquipmentsList = p_reportFilter.EquipmentsList;
            // Start and stop are the report filter's own values formatted by TimeHelper, not
            // values derived from the server clock.
            _rtvChartFilter.StartDateTime = TimeHelper.FormatDateTimeISO(p_reportFilter.StartDateTime);
            _rtvChartFilter.StopDateTime = TimeHelper.FormatDateTimeISO(p_reportFilter.StopDateTime);
            _rtvChartFilter.UseCache = p_reportFilter.UseCache;

            if (p_reportFilter.SortingOptionsSettings != null)
            {
                _rtvChartFilter.ChartSortingOptionsSettings = p_reportFilter.SortingOptionsSettings;
            }
            else
            {
                List<int> _listOrdinals = new List<int>();
                _rtvChartFilter.ChartSortingOptionsSettings = new ChartSortingOptionsSettings
                {
                    ListOrdinals = _listOrdinals,
                    SortTypeId = 1
                };
            }
            _rtvChartFilter.ResetIntervalType = p_reportFilter.ResetIntervalType;
            _rtvChartFilter.RollingIntervalHours = p_reportFilter.ResetIntervalHours;
            _rtvChartFilter.PartCounterTypeId = p_reportFilter.PartCountTypeId;
            _rtvChartFilter.AllPartIds = p_reportFilter.AllPartIds;
            System.DateTimeOffset _currentClientDateTime = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(DateTimeOffset.Now, _rtvChartFilter.ClientTimeZoneId);
            _rtvChartFilter.CurrentClientDateTime = _currentClientDateTime.DateTime.ToString();

            _rtvChartFilter.AllCycleSpecificStatus = p_reportFilter.AllCycleSpecificStatus;
            _rtvChartFilter.CycleSpecificStatusId = StringHelper.ConvertCommaSeparatedToListInt(p_reportFilter.CycleSpecificList);
            _rtvChartFilter.CycleStatus = p_reportFilter.CycleStatus == null ? (int)EquipmentStatuses.General : (int)(EquipmentStatuses)Enum.Parse(typeof(EquipmentStatuses), p_reportFilter.CycleStatus);
            _rtvChartFilter.AllPlannedDowntimeSpecificStatus = p_reportFilter.AllPlannedDowntimeSpecificStatus;
            _rtvChartFilter.PlannedDowntimeSpecificStatusId = StringHelper.ConvertCommaSeparatedToListInt(p_reportFilter.PlannedDowntimeSpecificList);
            _rtvChartFilter.PlannedDowntimeStatus = p_reportFilter.PlannedDowntimeStatus == null ? (int)EquipmentStatuses.General : (int)(EquipmentStatuses)Enum.Parse(typeof(EquipmentStatuses), p_reportFilter.PlannedDowntimeStatus);
            _rtvChartFilter.AllUnplannedDowntimeSpecificStatus = p_reportFilter.AllUnplannedDowntimeSpecificStatus;
            _rtvChartFilter.UnplannedDowntimeSpecificStatusId = StringHelper.ConvertCommaSeparatedToListInt(p_reportFilter.UnplannedDowntimeSpecificList);
            _rtvChartFilter.UnplannedDowntimeStatus = p_reportFilter.UnplannedDowntimeStatus == null ? (int)EquipmentStatuses.General : (int)(EquipmentStatuses)Enum.Parse(typeof(EquipmentStatuses), p_reportFilter.UnplannedDowntimeStatus);
            _rtvChartFilter.UnknownDowntimeId = p_reportFilter.UnknownDowntimeId;
            _rtvChartFilter.IsUnknownDowntimeChecked = p_reportFilter.IsUnknownDowntimeChecked;
            _rtvChartFilter.SelectedGeneralStatusFilter = p_reportFilter.SelectedGeneralStatusFilter;
            _rtvChartFilter.SelectedSpecificStatusFilter = p_reportFilter.SelectedSpecificStatusFilter;
            _rtvChartFilter.MetricOptionsSettings = p_reportFilter.MetricOptionsSettings;
            _rtvChartFilter.SetIntervalStartTime = p_reportFilter.SetIntervalStartTime.ToLongTimeString();
            _rtvChartFilter.SetIntervalHours = p_reportFilter.ResetIntervalHours;
            return _rtvChartFilter;
        }

        /// <summary>
        /// Returns the last tick of the requested range for custom ranges with shifts. It takes the
        /// value TimeHelper.ConvertDateTimeToMidNight gives for the stop, adds a day when start and
        /// that value share a date or when the stop is later than it, and then subtracts one tick.
        /// Example: if that value is 00:00 of the stop's day, a stop of 10:00 yields
        /// 23:59:59.9999999 of that day, while a stop of exactly 00:00 on a later day yields the
        /// last tick of the day before.
        /// </summary>
        public static DateTime SetQuickSelectCustomWithShifts(ReportFilter p_reportFilter)
        {
            DateTime _startDate = p_reportFilter.StartDateTime;
            DateTime _endDate = TimeHelper.ConvertDateTimeToMidNight(p_reportFilter.StopDateTime);
            // Adding a day is what makes a single-day range, or a stop within its day, reach the
            // end of that day. Without it the result would be the last tick of the previous day.
            if (_startDate.Date == _endDate.Date || p_reportFilter.StopDateTime > _endDate)
            {
                _endDate = _endDate.AddDays(1);
            }
            _endDate = _endDate.AddTicks(-1);
            return _endDate;
        }        
    }
}
