/*
 * Holds one saved web reporting setting as an id, a type id and a name, with a Screen value.
 * Unlike the report rows, it does not implement IWebReportingData.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingSettingsData
    {
        #region WEBREPORTING PROPERTIES

        /// <summary>
        /// An id or type id of 0 is omitted from the output, so 0 reads back the same as unset.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public int SettingId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int SettingTypeID { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string SettingName { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Screen SettingValue { get; set; }
        #endregion
    }
}
