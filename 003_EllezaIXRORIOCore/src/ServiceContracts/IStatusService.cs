namespace Elleza.IXRORIO.Core.ServiceContracts
{
    using Elleza.IXRORIO.Core.DataContracts.Tenants;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    [ServiceContract]
    public interface IStatusService
    {
        /// <summary>
        /// "{id}" at the root matches any single segment, so a status id of "type" is shadowed by
        /// the literal "/type/" template.
        /// </summary>
        [WebGet(UriTemplate = "{id}")]
        Status GetStatus(string id);

        [WebGet(UriTemplate = "/type/{statusTypeId}")]
        StatusType GetStatusType(string statusTypeId);

        /// <summary>
        /// The trailing slash distinguishes this list call from "/type/{statusTypeId}", which needs
        /// a non-empty segment.
        /// </summary>
        [WebGet(UriTemplate = "/type/")]
        List<StatusType> GetAllStatusesTypes();

        [WebGet(UriTemplate = "/types/{id}")]
        List<Status> GetStatusesByStatusType(string id);

        [WebGet(UriTemplate = "/types/name/{name}")]
        List<Status> GetStatusesByStatusTypeName(string name);
    }
}
