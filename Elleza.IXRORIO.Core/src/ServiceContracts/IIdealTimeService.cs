/*
 * Declares the WCF REST contract for ideal times. It covers listing them as objects or as a raw
 * stream, creating and updating single records, saving default or assigned batches, populating
 * defaults, and exchanging sync data with a DxService. The stream operations bypass WCF
 * serialization, so their byte format is set by the implementation.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IIdealTimeService
    {

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllIdealTimes/")]
        List<IdealTime> GetAllIdealTimes();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllIdealTimesStream/")]
        Stream GetAllIdealTimesStream();

        [OperationContract]
        [WebInvoke(UriTemplate = "CreateIdealTime", Method = "POST")]
        IdealTime CreateIdealTime(IdealTime instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateIdealTime", Method = "PUT")]
        bool UpdateIdealTime(IdealTime instance);


        [OperationContract]
        [WebInvoke(UriTemplate = "SaveDefaultIdealTimes", Method = "PUT")]
        void SaveDefaultIdealTimes(List<IdealTime> instances);


        [OperationContract]
        [WebInvoke(UriTemplate = "SaveAssignedIdealTimes", Method = "PUT")]
        void SaveAssignedIdealTimes(List<IdealTime> instances);

        /// <summary>
        /// The Stream parameter takes the whole raw request body, so no data contract
        /// deserialization happens before the implementation reads it.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/SaveAssignedIdealTimesStream/", Method = "POST")]
        void SaveAssignedIdealTimesStream(Stream p_oStream);

        /// <summary>
        /// Both values come from the path as strings, so IsForced is text, such as
        /// /GetIdealTimesForSync/5/{flag}.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetIdealTimesForSync/{dxServiceID}/{IsForced}")]
        Stream GetIdealTimesForSync(string dxServiceID, string IsForced);

        /// <summary>
        /// dxServiceID is read from the path and the rest of the POST body arrives untouched as the
        /// Stream.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateIdealTimeSyncTable/{dxServiceID}", Method = "POST")]
        bool UpdateIdealTimeSyncTable(string dxServiceID, Stream idealTimes);

        /// <summary>
        /// This POST has no parameters and returns nothing, so it is triggered by the request
        /// alone.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "PopulateDefaultIdealTimes", Method = "POST")]
        void PopulateDefaultIdealTimes();
    }
}
