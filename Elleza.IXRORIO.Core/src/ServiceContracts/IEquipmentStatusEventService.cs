/*
 * Declares the WCF REST contract for querying, updating and removing equipment status events, with
 * filtered queries returned as a raw stream.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IEquipmentStatusEventService
    {
        /// <summary>
        /// POST carries the filter object as the body. The Stream result is written to the response
        /// as-is, without WCF serialization.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetEquipmentStatusEventByFilter/", Method = "POST")]
        System.IO.Stream GetEquipmentStatusEventByFilter(DataModifyFilter filter);
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateEquipmentStatusEvent/", Method = "PUT")]
        bool UpdateEquipmentStatusEvent(EquipmentStatusEvent instance);

        /// <summary>
        /// Removal takes a list of string ids in a POST body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/RemoveEquipmentStatusEvent/", Method = "POST")]
        bool RemoveEquipmentStatusEvent(List<string> ids);
    }
}
