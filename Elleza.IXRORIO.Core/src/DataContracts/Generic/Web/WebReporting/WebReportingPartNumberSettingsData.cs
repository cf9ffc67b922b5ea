/*
 * Holds the display color pairs for good parts and for scrap parts on one equipment's reports,
 * with no figures of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingPartNumberSettingsData : IWebReportingData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        public string ShiftNames { get; set; }

        /// <summary>
        /// Each color is half of a background/foreground pair; a null color is left out of the
        /// serialized output.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string BackgroundGoodPartColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string ForegroundGoodPartColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string BackgroundScrapPartColor { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string ForegroundScrapPartColor { get; set; }

        #endregion
    }
}
