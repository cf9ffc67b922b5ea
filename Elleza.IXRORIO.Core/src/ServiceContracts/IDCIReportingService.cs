/*
 * Declares three reporting queries that all take the same DefaultFilterWebSettings filter as bare
 * JSON in a POST body. They return program numbers, program number info and web reporting rows.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.DCI;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IDCIReportingService
    {
        /// <summary>
        /// POST is used for a read so that the filter object can travel in the body. Bare style
        /// means the JSON body is the filter itself, not a wrapper with a named member.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetUniqueProgramNumbers",
            RequestFormat = WebMessageFormat.Json,
            BodyStyle = WebMessageBodyStyle.Bare,
            Method = "POST")]
        IEnumerable<string> GetUniqueProgramNumbers(DefaultFilterWebSettings p_defaultWebSettings);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetProgramNumberInfo",
            RequestFormat = WebMessageFormat.Json,
            BodyStyle = WebMessageBodyStyle.Bare,
            Method = "POST")]
        DCIProgramNumberInfoData GetProgramNumberInfo(DefaultFilterWebSettings p_defaultWebSettings);

        /// <summary>
        /// Takes the same filter shape as the two queries above, so a change to
        /// DefaultFilterWebSettings affects all three operations.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetWebReportingData",
            RequestFormat = WebMessageFormat.Json,
            BodyStyle = WebMessageBodyStyle.Bare,
            Method = "POST")]
        List<DCIWebReportingData> GetWebReportingData(DefaultFilterWebSettings p_defaultWebSettings);
    }
}
