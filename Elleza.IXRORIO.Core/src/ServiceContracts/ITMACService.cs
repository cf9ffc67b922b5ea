/*
 * Declares a WCF REST contract for TMAC chart data. Every operation is a POST that returns a raw
 * Stream, which WCF sends as written instead of serializing a data contract.
 */
namespace Elleza.IXRORIO.Core.ServiceContracts
{
    using Elleza.IXRORIO.Core.DataContracts.Generic;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.IO;       // streams.

    [ServiceContract]
    public interface ITMACService
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "/TMAC/Charts/Events/", Method = "POST")]
        Stream GetTMACEventsStream(TMACReportFilter p_oReportFilter);

        /// <summary>
        /// type comes from the path, which leaves the event id list as the only body parameter, so
        /// the default bare body style works here.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/TMAC/Charts/Data/{type}/", Method = "POST")]
        Stream GetTMACDataStream(string type, List<int> p_lstEventIds);

        /// <summary>
        /// The wrapped body style is required because two parameters come from the body; each
        /// travels under its own name, p_oReportFilter and p_lstEventIds.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/TMAC/Charts/Data/Learned/", 
            Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped)]
        Stream GetLearnedTMACDataFromEventIdsStream(TMACReportFilter p_oReportFilter, List<int> p_lstEventIds);
    }
}
