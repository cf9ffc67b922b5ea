/*
 * Declares a read-only WCF REST contract for statuses and status types, served over GET with
 * string ids or names taken from the path.
 */
namespace Elleza.IXRORIO.Core.ServiceContracts
{
    using Elleza.IXRORIO.Core.DataContracts.Tenants;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    [ServiceContract]
    public interface IStatusService
    {
        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        Status GetStatus(string id);

        /// <summary>
        /// /type/{statusTypeId} returns one StatusType and /type/ lists them all, while the plural
        /// /types/ routes return the statuses that belong to a type.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/type/{statusTypeId}")]
        StatusType GetStatusType(string statusTypeId);

        [OperationContract]
        [WebGet(UriTemplate = "/type/")]
        List<StatusType> GetAllStatusesTypes();

        [OperationContract]
        [WebGet(UriTemplate = "/types/{id}")]
        List<Status> GetStatusesByStatusType(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/types/name/{name}")]
        List<Status> GetStatusesByStatusTypeName(string name);
    }
}
