/*
 * Adds a serialized ToolId string to the AWebReportingDCIData base, and a null ToolId is left out.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    [System.Serializable]
    public class WebReportingToolSummaryData : AWebReportingDCIData
    {
        [DataMember(EmitDefaultValue = false)]
        public string ToolId { get; set; }
    }
}
