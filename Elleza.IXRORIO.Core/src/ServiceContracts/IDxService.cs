/*
 * Declares the main HTTP contract for DX services. It covers create, read, update and delete;
 * heartbeats; update package downloads; connection checks; equipment status events; batched DX
 * events; user group links; request-log flags; and forced-restart flags. Several operations share
 * the empty template or the {id} template and differ only by HTTP verb, so changing a verb or a
 * template can send calls to another operation or make routing ambiguous.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IDxService
    {
        /// <summary>
        /// The empty template maps to the endpoint base address itself. On that address GET lists
        /// all services, POST creates one and PUT updates one.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<DxService> GetAllDxServices();

        /// <summary>
        /// The literal Active segment takes precedence over the {id} variable template, so GET
        /// /Active/ reaches this method rather than GetDxService.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Active/")]
        List<DxService> GetAllActiveDxServices();

        /// <summary>
        /// Any single path segment that does not match a literal GET template lands here as the id
        /// string.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        DxService GetDxService(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        DxService CreateDxService(DxService instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateDxService(DxService instance);

        /// <summary>
        /// Deletion is a POST to the {id} address. Only the extra path segment separates it from
        /// creation, which is a POST to the base address.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "{id}", Method = "POST")]
        bool DeleteDxService(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/Find/", Method = "POST")]
        DxService FindDxService(FindDxService query);

        /// <summary>
        /// The id comes from the path. Wrapped style lets the two installed versions and the
        /// framework travel as named members of one body object, since Bare style allows only one
        /// body parameter.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/heartbeat/{id}", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool UpdateHeartBeat(string id, string installedVersion, string updateServiceInstalledVersion, string framework);

        [OperationContract]
        [WebInvoke(UriTemplate = "/connectivityHeartbeat/{id}", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool UpdateConnectivityHeartBeat(string id);


        /// <summary>
        /// The Stream return passes the package bytes through without serialisation. POST is used
        /// even though the method takes no body parameter.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ServiceUpdate/", Method = "POST")]
        Stream DownloadLatestVersion();

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateServiceUpdate/", Method = "POST")]
        Stream DownloadUpdateServiceLatestVersion();

        /// <summary>
        /// WebInvoke with Method GET routes the same way as WebGet.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/Status/", Method = "GET")]
        bool GetServiceConnectionStatus();

        /// <summary>
        /// Returns an int for one service, unlike the bool returned by the parameterless status
        /// check above.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/StatusDxService/{id}", Method = "GET")]
        int GetServiceConnectionStatusByDxServiceId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/History/{id}")]
        List<DxService_hist> GetDxServicesHistoryByDxServiceId(string id);

        #region EquipmentStatusEvent
        /// <summary>
        /// Equipment status events live under the /EQSTE/ prefix and follow the DX service verb
        /// pattern: GET for the list or one id, POST to create, PUT to update and POST with an id
        /// to delete.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/EQSTE/")]
        List<EquipmentStatusEvent> GetAllEquipmentStatusEvents();

        [OperationContract]
        [WebGet(UriTemplate = "/EQSTE/{id}")]
        EquipmentStatusEvent GetEquipmentStatusEvent(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/EQSTE/", Method = "POST")]
        EquipmentStatusEvent CreateEquipmentStatusEvent(EquipmentStatusEvent instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/EQSTE/", Method = "PUT")]
        bool UpdateEquipmentStatusEvent(EquipmentStatusEvent instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/EQSTE/{id}", Method = "POST")]
        bool DeleteEquipmentStatusEvent(string id);
        #endregion
        /// <summary>
        /// The whole batch goes in one POST body. Unlike the DCI batch, no message format is set
        /// here, so the endpoint's configured default applies.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/DxEvent/Batch/",
            Method = "POST")]
        List<string> BatchCreateAny(List<ADxEvent> dataList);

        [OperationContract]
        [WebGet(UriTemplate = "/DEUNKDT/{id}")]
        DataEntryUnknownDowntimeData GetDataEntryUnknownDowntime(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/Ping/", Method = "GET")]
        bool PingForConnection();

        /// <summary>
        /// The MobileReportFilter travels in the POST body, and the result is a list of part counts
        /// per equipment.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetPartCounts/", Method = "POST")]
        List<EquipmentPartNumberCount> GetPartCounts(MobileReportFilter dataFilter);

        #region UserGroup_DxService
        /// <summary>
        /// Takes the complete list of user group links in one POST body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateUserGroupDxService/", Method = "POST")]
        bool UpdateUserGroupDxService(List<UserGroup_DxService> instance);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllUserGroupDxServices")]
        List<UserGroup_DxService> GetAllUserGroupDxServices();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllDxServicesUser")]
        List<DxService> GetAllDxServicesUser();
        #endregion

        /// <summary>
        /// CheckRequestLogs and UpdateRequestLogs form a pair keyed by the service id in the path,
        /// and each returns a flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/CheckRequestLogs/{id}", Method = "POST")]
        bool CheckRequestLogs(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateRequestLogs/{id}", Method = "POST")]
        bool UpdateRequestLogs(string id);

        /// <summary>
        /// Takes a list of equipment ids as the body instead of a single id in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateEquipmentRequestLogs/", Method = "POST")]
        bool UpdateEquipmentRequestLogs(List<string> ids);

        /// <summary>
        /// Wrapped style carries both the equipment id list and the service id as named body
        /// members. The C# default on p_svcID applies only to code that calls the interface
        /// directly.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ClearMTCRequest/", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped)]
        void ClearMTCRequest(IEnumerable<int> equipmentIDs, string p_svcID = "");

        #region Force restart Dx services
        /// <summary>
        /// Each operation in this region takes the service id from the path and returns a flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/CheckRestartDxServices/{id}", Method = "POST")]
        bool CheckRestartDxServices(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateRestartDxServices/{id}", Method = "POST")]
        bool UpdateRestartDxServices(string id);

        /// <summary>
        /// The id comes from the path, and restartDxServicesValue is read as the single bare body
        /// parameter.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateRestartDxServicesToValue/{id}", Method = "POST")]
        bool UpdateRestartDxServicesToValue(string id, string restartDxServicesValue);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ClearDxServiceLogFlags/{id}", Method = "POST")]
        bool ClearDxServiceLogFlags(string id);
        #endregion
    }
}
