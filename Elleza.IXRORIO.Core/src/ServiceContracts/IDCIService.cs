/*
 * Declares the JSON endpoints for DCI event messages: batch creation, lookups by equipment and
 * timestamp or by client GUID, a time-range query and a filtered key event list.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract()]
    public interface IDCIService
    {
        /// <summary>
        /// The whole batch travels in one POST body, and both request and response are JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/Message/Batch/",
            Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        IEnumerable<string> BatchCreateAny(IEnumerable<ADxDCIEvent> dataList);

        /// <summary>
        /// Both the equipment id and the timestamp come from path segments as strings. The
        /// timestamp must therefore be in a form that survives in a URL path, and parsing it is
        /// left to the implementation.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Message/Equipment/{p_nEquipmentId}/Timestamp/{p_timestamp}",
            ResponseFormat = WebMessageFormat.Json)]
        ADxDCIEvent GetOneByEquipmentIdAndTimestamp(string p_nEquipmentId, string p_timestamp);

        /// <summary>
        /// The request body is a bare JSON object that maps string keys to lists of strings. The
        /// Stream return means WCF writes the implementation's bytes as they are instead of
        /// serialising a typed result.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/Message/Equipment",
            RequestFormat = WebMessageFormat.Json,
            BodyStyle = WebMessageBodyStyle.Bare,
            Method = "POST")]
        Stream GetManyByEquipmentIdInTimeRange(Dictionary<string, System.Collections.Generic.List<string>> value);

        [OperationContract]
        [WebGet(UriTemplate = "/Message/ClientGuid/{p_clientGuid}",
            ResponseFormat = WebMessageFormat.Json)]
        ADxDCIEvent GetAnyOneByClientGuid(string p_clientGuid);

        /// <summary>
        /// The DCIDataFilter travels in the POST body, which is why this read does not use GET.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/KeyEvents/List/",
            Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
        IEnumerable<DCIKeyEvent> GetKeyEventList(DCIDataFilter p_filter);
    }
}
