/*
 * Exposes one GET route that returns cache times as JSON. WCF's data-contract JSON serializer
 * writes the dictionary as an array of Key/Value pairs.
 */
using System;
using System.Collections.Concurrent;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface ICacheService
    {
        [OperationContract]
        [WebGet(UriTemplate = "GetTimes", ResponseFormat = WebMessageFormat.Json)]
        ConcurrentDictionary<string, DateTime> CacheTimes();
    }

}
