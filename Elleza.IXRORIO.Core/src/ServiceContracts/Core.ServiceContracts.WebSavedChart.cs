using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Web type for saved Charts and Reports.
    /// Chart.NET chart model
    /// </summary>
    [DataContract(Namespace = "")]
    public class WebSavedChart
    {
        #region Properties

        /// <summary>
        /// Setting/Chart ID Chart.NET chart settings.
        /// </summary>
        [DataMember]
        public ChartConfigSettings ChartSettings { get; private set; }

        /// <summary>
        /// Setting name
        /// </summary>
        [DataMember]
        public string SettingName { get; private set; }

        /// <summary>
        /// ID of Setting
        /// </summary>
        [DataMember]
        public int SettingID { get; private set; }

        /// <summary>
        /// Setting/Chart description
        /// </summary>
        [DataMember]
        public string SettingDescription { get; private set; }

        /// <summary>
        /// Setting type
        /// </summary>
        [DataMember]
        public int SettingType { get; private set; }

        /// <summary>
        /// UserId
        /// </summary>
        [DataMember]
        public int? SettingUserID { get; set; }

        /// <summary>
        /// Collection of groups id's with access to setting
        /// </summary>
        [DataMember]
        public List<int> SettingUserGroups { get; private set; }

        /// <summary>
        /// An initial/default title of the chart.
        /// </summary>
        [DataMember]
        public string ChartTitle { get; private set; }

        /// <summary>
        /// Chart Type. This is in the custom Chart Type crecords, which converts to The Chart.Net KnownChartTypes enum.
        /// </summary>
        [DataMember]
        public int ChartType { get; private set; }

        /// <summary>
        /// A initial/default description for the chart.
        /// </summary>
        [DataMember]
        public string ChartDescription { get; private set; }

        /// <summary>
        /// Webreporting status data
        /// </summary>
        [DataMember]
        public List<WebReportingEquipmentStatusData> WebReportingStatusData { get; set; }

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Parameterless constructor leaves every member at its default, so a record built this way
        /// carries no setting or chart data.
        /// </summary>
        public WebSavedChart()
        {
        }

        /// <summary>
        /// Builds the record from a stored setting; a null setting is refused here rather than
        /// producing an empty record.
        /// </summary>
        public WebSavedChart(Setting p_setting)
        {
            if (p_setting == null)
            {
                throw new ArgumentNullException("p_setting");
            }
            
            this.initialize(p_setting);            
        }

        #endregion

        #region Private methods
     

        /// <summary>
        /// Copies the setting fields first, so a setting with an empty or blank value still yields
        /// a record with its name, ID, type, user and groups, and only the chart fields stay unset.
        /// </summary>
        private void initialize(Setting p_setting)
        {
            if (p_setting == null)
            {
                return;
            }

            SettingName = p_setting.SettingName;
            SettingID = p_setting.SettingId;
            SettingDescription = p_setting.SettingDescription;
            SettingType = p_setting.SettingTypeID;
            SettingUserID = p_setting.UserID;
            SettingUserGroups = p_setting.UserGroups;

            // The setting value holds the chart as XML; a null, empty or whitespace value yields
            // no chart and the method returns before touching the chart fields.
            Chart chart = convertSettingChart(p_setting.SettingValue);
            if (chart == null)
            {
                return;
            }

            ChartTitle = chart.Title;
            ChartType = chart.ChartType;
            ChartDescription = chart.Description;           
            // ChartsXML may be null, in which case ChartSettings stays null while title, type and
            // description are still filled.
            ChartSettings = chart.ChartsXML?.FromXml<ChartConfigSettings>();
        }

        /// <summary>
        /// Convert Setting.SettingValue to string Chart
        /// </summary>
        /// <param name="p_settingValue"></param>
        /// <returns></returns>
        private Chart convertSettingChart(string p_settingValue)
        {
            if (String.IsNullOrWhiteSpace(p_settingValue))
            {
                return null;
            }

            // Parsing is only attempted on non-blank text; failures from FromXml are not caught
            // here and reach the constructor's caller.
            return p_settingValue.FromXml<Chart>();
        }

        #endregion
    }
}
