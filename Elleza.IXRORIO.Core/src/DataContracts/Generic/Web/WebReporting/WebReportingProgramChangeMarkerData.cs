/*
 * Adds no members, so a program-change marker carries only the base AWebReportingDCIData data,
 * under this type's own contract name.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingProgramChangeMarkerData : AWebReportingDCIData
    {
        #region WEBREPORTING PROPERTIES

        #endregion
    }
}
