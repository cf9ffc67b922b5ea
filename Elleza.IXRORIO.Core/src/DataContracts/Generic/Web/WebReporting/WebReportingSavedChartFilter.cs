/*
 * Carries a saved chart setting id with client and target time-zone ids. These members use a plain
 * DataMember, so null values are still written.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContractAttribute(Namespace = "")]
    public class WebReportingSavedChartFilter
    {

        #region WEBREPORTING PROPERTIES
        
        [DataMember]
        public string SettingId { get; set; }

        [DataMember]
        public string ClientTimeZoneId { get; set; }

        [DataMember]
        public string TargetZoneId { get; set; }

        #endregion

    }
}
