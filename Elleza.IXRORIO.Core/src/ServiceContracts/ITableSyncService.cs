/*
 * Declares a WCF REST contract for TableSync entries: list all of them, list those for one service
 * id, and delete a batch.
 */
namespace Elleza.IXRORIO.Core.ServiceContracts
{
    using Elleza.IXRORIO.Core.DataContracts.Tenants;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    [ServiceContract]
    public interface ITableSyncService
    {
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<TableSync> GetAllTableSync();

        /// <summary>
        /// Deletion is a PUT on the base address that carries the entries to remove in the body,
        /// not an HTTP DELETE. One bool covers the whole list.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool DeleteTableSync(List<TableSync> items);

        [OperationContract]
        [WebGet(UriTemplate = "/GetTableSyncByServiceId/{serviceId}")]
        List<TableSync> GetTableSyncByServiceId(string serviceId);
    }
}
