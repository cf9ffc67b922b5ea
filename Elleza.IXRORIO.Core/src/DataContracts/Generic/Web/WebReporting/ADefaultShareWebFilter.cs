using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

/// <summary>
/// WebReporting namespace.
/// </summary>
namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    /// <summary>
    /// MemberwiseClone in Clone gives a shallow copy, so clones share the section objects with the
    /// original.
    /// </summary>
    [DataContract(Namespace = "")]
    public abstract class ADefaultShareWebFilter : ICloneable
    {
        /// <summary>
        /// time frame filter
        /// </summary>
        [DataMember]
        public DefaultWebTimeFrameSectionSettings TimeFrameSection { get; set; }

        /// <summary>
        /// shift filter
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DefaultWebShiftSectionSettings ShiftSection { get; set; }

        /// <summary>
        /// equipment filter
        /// </summary>
        [DataMember]
        public DefaultWebEquipmentSectionSettings EquipmentSection { get; set; }
        
        /// <summary>
        /// Virtual so derived filters can fix their own report type.
        /// </summary>
        [DataMember]
        public virtual string ReportType { get; set; }

        /// <summary>
        /// e.g "OeeData" or "ReportName"
        /// </summary>
        [DataMember]
        public string PanelDataType { get; set; }

        /// <summary>
        /// What is set, when nothing is selected
        /// </summary>
        public string QuickSelectResourceKey()
        {
            // Returns the fallback quick-select key, which is always "Today".
            return m_quickSelectResourceKey;
        }


        /// <summary>
        /// used when nothing is selected
        /// </summary>
        protected string m_quickSelectResourceKey
        {
            get { return "Today"; }
        }

        /// <summary>
        /// used when nothing is selected
        /// </summary>
        protected string startDayResourceKey
        {
            get { return "Sunday"; }
        }

        /// <summary>
        /// used when nothing is selected
        /// </summary>
        protected string stopDayResourceKey
        {
            get { return "Saturday"; }
        }

        /// <summary>
        /// used when nothing is selected
        /// </summary>
        protected DateTime startDateTime
        {
            // Built from DateTime.Now on each read, so the default window follows the server's
            // local day at the moment of the call.
            get { return new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,0,0,0,0); }
        }

        /// <summary>
        /// used when nothing is selected
        /// </summary>
        protected DateTime stopDateTime
        {
            // Stop time is the last millisecond of today, so the range covers the whole day
            // inclusively.
            get { return new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,23,59,59,999); }
        }

        /// <summary>
        /// used when nothing is selected
        /// </summary>
        protected string shiftGroupResourceKey
        {
            get { return "None"; }
        }

        /// <summary>
        /// A new list is built on every read, so callers can change it without affecting later
        /// reads.
        /// </summary>
        protected List<string> quickSelectGroupAll
        {
            get { return new List<string>(){"None", "Other", "Last_Hour", "This_Hour", "Today", "Yesterday", "Last_Week", "This_Week", "Last_Month", "This_Month", "Last_Quarter", "This_Quarter", "CurrentShift"}; }
        }

        protected List<string> quickSelectGroupPerPeriod
        {
            get { return new List<string>(){"None", "Other", "Last_Two_Days", "Last_Three_Days", "Last_Five_Days", "Last_Seven_Days"}; }
        }

        /// <summary>
        /// used to set a default value, when user has not selected a value. e.g., last time 
        /// if all filter option has the default, then it is possible to retieve a full default data response.
        /// </summary>
        public virtual void ApplyDefaultShareToWebFilter(DefaultFilterWebSettings pReportWebFilter)
        {
            // Each section is created when missing so the default helpers below never receive
            // null; the filter itself must not be null.
            if (pReportWebFilter.TimeFrameSection == null)
                pReportWebFilter.TimeFrameSection = new DefaultWebTimeFrameSectionSettings();
            // The helpers change the section in place and return it, so the reassignment keeps the
            // same object.
            pReportWebFilter.TimeFrameSection = this.applyDefaultTimeFrameSection(pReportWebFilter.TimeFrameSection);

            if (pReportWebFilter.ShiftSection == null)
                pReportWebFilter.ShiftSection = new DefaultWebShiftSectionSettings();
            pReportWebFilter.ShiftSection = this.applyDefaultShiftSection(pReportWebFilter.ShiftSection);

            if (pReportWebFilter.EquipmentSection == null)
                pReportWebFilter.EquipmentSection = new DefaultWebEquipmentSectionSettings();
            pReportWebFilter.EquipmentSection = applyDefaultEquipmentSection(pReportWebFilter.EquipmentSection);
        }

        /// <summary>
        /// set data from a container
        /// </summary>
        public void SetDefaultSharedWebSettings(DefaultSharedWebSettingsContainer p_defaultSharedSettings)
        {
            this.TimeFrameSection = p_defaultSharedSettings.TimeFrameSection ;
            this.ShiftSection = p_defaultSharedSettings.ShiftSection ;
            this.EquipmentSection = p_defaultSharedSettings.EquipmentSection;
        }

        /// <summary>
        ///  set default data, if none are selected.
        ///  sets equipment grouping, display grouping, report groups.
        /// </summary>
        private DefaultWebEquipmentSectionSettings applyDefaultEquipmentSection(DefaultWebEquipmentSectionSettings pequipmentSection)
        {
            // Only empty values are replaced, so user choices are never overwritten.
            if (string.IsNullOrEmpty(pequipmentSection.EquipmentGrouping))
                pequipmentSection.EquipmentGrouping = (SelectMultipleEquipmentsDefaultActionEnum.NoAction).ToString();

            if (string.IsNullOrEmpty(pequipmentSection.DisplayGrouping))
                pequipmentSection.DisplayGrouping = (EquipmentGroupingEnum.None).ToString();

            // An empty report group list is turned into null so that "no groups" has a single
            // representation.
            if (pequipmentSection.ReportGroupIds != null && pequipmentSection.ReportGroupIds.Count() == 0)
                pequipmentSection.ReportGroupIds = null;

            // Any value other than a case-insensitive "true" becomes null; "TRUE" or "True" is
            // kept as written.
            if (pequipmentSection.DynamicallyIncludeEquipment != null && pequipmentSection.DynamicallyIncludeEquipment.ToUpperInvariant() == "TRUE")
                pequipmentSection.DynamicallyIncludeEquipment = pequipmentSection.DynamicallyIncludeEquipment;
            else
                pequipmentSection.DynamicallyIncludeEquipment = null;

            return pequipmentSection;
        }

        /// <summary>
        /// set default data, if none are selected.
        /// sets shift group, shift id's + grouping
        /// </summary>
        private DefaultWebShiftSectionSettings applyDefaultShiftSection(DefaultWebShiftSectionSettings pshiftSection)
        {
            if (string.IsNullOrEmpty(pshiftSection.ShiftGroup))
            {
                pshiftSection.ShiftGroup = this.shiftGroupResourceKey;
            }
            // Null shift ids become an empty array so later code can enumerate them without a null
            // check.
            if (pshiftSection.ShiftIds == null)
            {
                pshiftSection.ShiftIds = new string[0];
            }
            if (string.IsNullOrEmpty(pshiftSection.GroupByShift))
            {
                pshiftSection.GroupByShift = YesOrNo.No.ToString();
            }
            return pshiftSection;
        }

        /// <summary>
        /// set default data, if none are selected.
        /// sets the start/stop date/start/stoptime
        /// quickselect.
        /// </summary>
        private DefaultWebTimeFrameSectionSettings applyDefaultTimeFrameSection(DefaultWebTimeFrameSectionSettings pdefaultSection)
        {
            // ClientTimeZone is always cleared, while TargetTimeZone is only normalised from null
            // to empty.
            pdefaultSection.TargetTimeZone = pdefaultSection.TargetTimeZone ?? string.Empty;
            pdefaultSection.ClientTimeZone = string.Empty;

            // Start and stop values are milliseconds since 1970-01-01, the JavaScript epoch. Ticks
            // are 100 ns, so dividing by 10000 gives ms; for example 2020-01-01 00:00 becomes
            // "1577836800000". DateTime.Now is local time, so no UTC conversion is done.
            DateTime jsStartDate = new DateTime(1970, 1, 1);

            if (string.IsNullOrEmpty(pdefaultSection.StartDateTime))
                pdefaultSection.StartDateTime = ((startDateTime - jsStartDate).Ticks / 10000).ToString();
            if (string.IsNullOrEmpty(pdefaultSection.StopDateTime))
                pdefaultSection.StopDateTime = ((stopDateTime - jsStartDate).Ticks / 10000).ToString();
            if (string.IsNullOrEmpty(pdefaultSection.StartDay))
                pdefaultSection.StartDay = this.startDayResourceKey;
            if (string.IsNullOrEmpty(pdefaultSection.StopDay))
                pdefaultSection.StopDay = this.stopDayResourceKey;
            // The quick-select value is set only together with an empty interval, so an interval
            // given without a quick-select keeps whatever quick-select it had.
            if (string.IsNullOrEmpty(pdefaultSection.QuickSelectInterval))
            {
                pdefaultSection.QuickSelectInterval = QuickSelectInterval.Current.ToString();
                pdefaultSection.QuickSelect = QuickSelect_Current.Day.ToString();
            }

            // Period fields are always cleared, even when the user set them.
            pdefaultSection.LastNumberOfPeriod = null;
            pdefaultSection.Period = null;

            // Runs last so it sees the filled-in defaults.
            WebFilterHelper.GetIncludeCurrentPeriod(pdefaultSection);

            return pdefaultSection;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
