/*
 * REST endpoint set exposed over WCF web HTTP. It covers login and authentication logging, users
 * and passwords, and lookups of plants, equipment, part numbers, statuses and commands. It also
 * serves per-equipment current-data snapshots, device-to-equipment assignment, equipment updates,
 * a file upload and a device description. Most reads are parameterless GETs returning JSON lists.
 * URI template values always bind to string parameters, while arrays, entities and streams travel
 * in the POST body. The two aliases at the top pin EquipmentStatusData to the tenant contracts and
 * NoteHistoryData to the current-data namespace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Service.DXCommon.CurrentData;
using EquipmentStatusData = Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentStatusData;
using NoteHistoryData = Elleza.IXRORIO.Service.DXCommon.CurrentData.NoteHistoryData;

namespace Elleza.IXRORIO.Service.DXCommon.WCF.ServiceContracts
{
    /// <summary>
    /// Describes the hosted service contract that governs the interaction between the client and the server.
    /// In this case, the interface will be exposed as a RESTful service so that it can be consumed by external
    /// services and applications that expect:
    ///     1. The HTTP GET/PUT/POST/DELETE can be supported
    ///     2. The output of the web service expected in the form of XML/JSON (not SOAP) and
    ///     3. the HTTP REST verb patterns are available such as HTTP POST should create the resource, HTTP PUT should update the resource.
    /// </summary>
    [ServiceContract]
    public interface IDxProxy
    {
        /// <summary>
        /// Wrapped body style, so the JSON request must be an object with a request member holding
        /// the LoginRequest, and the reply is wrapped as LoginResult. MobileLogin below takes the
        /// same types unwrapped.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "login", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        LoginResponse Login(LoginRequest request);

        /// <summary>
        /// Bare body style: the JSON body is the LoginRequest itself and the LoginResponse is
        /// written without a wrapper, so clients moving between the two login routes must change
        /// the payload shape.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "MobileLogin", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        LoginResponse MobileLogin(LoginRequest request);

        /// <summary>
        /// Request and response formats are left at the attribute defaults, unlike the
        /// JSON-annotated login operations above.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "ProcessDataEntryRequest", Method = "POST")]
        bool ProcessDataEntryRequest(DataEntryRequest request);

        /// <summary>
        /// WrappedRequest is required because two parameters come from the body: the JSON object
        /// carries members named p_oAuthenticationLog and p_bSuccess, matching the parameter names,
        /// and nothing is returned.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "InsertAuthenticationLog", Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json)]
        void InsertAuthenticationLog(AuthenticationLog p_oAuthenticationLog, bool p_bSuccess);

        //DataEntry
        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        User GeLegacyUser(string id);

        /// <summary>
        /// The {id} segment binds by name to the string id, so the user key arrives as text;
        /// RequestFormat has no effect on a GET, which carries no body.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/User/{id}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        User GetUser(string id);

        /// <summary>
        /// The User instance arrives in the POST body. Only the response format is fixed to JSON,
        /// so the request body is read in the attribute's default format.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/user/", ResponseFormat = WebMessageFormat.Json)]
        bool ChangePassword(User instance);

        [OperationContract]
        [WebGet(UriTemplate = "/EquipmentGroups/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentGroup> GetAllEquipmentsGroups();

        [OperationContract]
        [WebGet(UriTemplate = "/Plants/", ResponseFormat = WebMessageFormat.Json)]
        List<Plant> GetAllPlants();

        [OperationContract]
        [WebGet(UriTemplate = "/Equipments/", ResponseFormat = WebMessageFormat.Json)]
        List<Equipment> GetAllEquipments();

        [OperationContract]
        [WebGet(UriTemplate = "/rs/{userID}", ResponseFormat = WebMessageFormat.Json)]
        ResourceStringFile GetResourceStrings(string userID);

        [OperationContract]
        [WebGet(UriTemplate = "/AppSection/User/{id}", ResponseFormat = WebMessageFormat.Json)]
        List<AppSection> GetAppSectionsByUserID(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/PartNumberIdentifiers/", ResponseFormat = WebMessageFormat.Json)]
        List<PartNumberIdentifierData> GetAllPartNumberIdentifiers();

        [OperationContract]
        [WebGet(UriTemplate = "/ItemIdentifiers/", ResponseFormat = WebMessageFormat.Json)]
        List<ItemIdentifier> GetAllItemIdentifiers();

        [OperationContract]
        [WebGet(UriTemplate = "/PartNumbers/", ResponseFormat = WebMessageFormat.Json)]
        List<PartNumberData> GetAllPartNumbers();

        [OperationContract]
        [WebGet(UriTemplate = "/CurrentPartNumbers/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentCurrentPartNumberDataLegacy> GetCurrentPartNumbers();

        [OperationContract]
        [WebGet(UriTemplate = "/UnknownDowntimeEvents/{id}", ResponseFormat = WebMessageFormat.Json)]
        DataEntryUnknownDowntimeData GetUnknownDowntimeEvents(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/UnknownDowntimeStatus/{id}", ResponseFormat = WebMessageFormat.Json)]
        List<DataEntryEquipmentStatusEventData> GetUnknownDowntimeStatus(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/CurrentPartNumberPPH/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentCurrentPartNumberPPHData> GetCurrentPartNumberPPH();

        [OperationContract]
        [WebGet(UriTemplate = "/EquipmentStatuses/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentCurrentStatusData> GetAllEquipmentsGeneralStatuses();

        [OperationContract]
        [WebGet(UriTemplate = "/CurrentEquipmentStatuses/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentCurrentStatusData> GetCurrentEquipmentStatuses();

        [OperationContract]
        [WebGet(UriTemplate = "/Statuses/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentStatus> GetAllStatuses();

        /// <summary>
        /// EquipmentStatusData here is the tenant type chosen by the alias at the top.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/AllEquipmentStatuses/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentStatusData> GetAllEquipmentStatuses();

        /// <summary>
        /// A POST because the equipment id list travels in the body. The body style defaults to
        /// bare, so the JSON array itself, for example [3, 7, 12], is the whole payload.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/AllEquipmentStatusesForEquipments/", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentStatusData> GetAllEquipmentStatusesForEquipments(int[] pEquipmentIds);

        [OperationContract]
        [WebGet(UriTemplate = "/StatusTypes/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentStatusType> GetAllStatusTypes();

        [OperationContract]
        [WebGet(UriTemplate = "/CurrentEquipmentStatus/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentCurrentStatusData2> GetCurrentEquipmentStatus();

        [OperationContract]
        [WebGet(UriTemplate = "/IPAddress/Client/", ResponseFormat = WebMessageFormat.Json)]
        string GetClientIPAddress();

        /// <summary>
        /// Declared through WebInvoke with Method GET, which behaves like WebGet; the bool comes
        /// back as a bare JSON true or false.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/DxStatus/", ResponseFormat = WebMessageFormat.Json)]
        bool GetServiceConnectionStatus();

        [OperationContract]
        [WebInvoke(UriTemplate = "/DxServiceStatus/{id}", Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        int GetServiceConnectionStatusByDxServiceId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/DxActive/", ResponseFormat = WebMessageFormat.Json)]
        List<DxService> GetAllActiveDxServices();

        [OperationContract]
        [WebGet(UriTemplate = "/DxService/{id}", ResponseFormat = WebMessageFormat.Json)]
        DxService GetDxService(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/EquipmentCustomCommands/", ResponseFormat = WebMessageFormat.Json)]
        List<CustomCommandData> GetAllEquipmentCustomCommands();

        [OperationContract]
        [WebGet(UriTemplate = "/PartCountTypes/", ResponseFormat = WebMessageFormat.Json)]
        List<PartCountTypeData> GetAllPartCountTypes();

        [OperationContract]
        [WebGet(UriTemplate = "/EquipmentScrapReasons/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentPartCountData> GetAllEquipmentScrapReasons();

        [OperationContract]
        [WebGet(UriTemplate = "/UsersList/", ResponseFormat = WebMessageFormat.Json)]
        List<User> GetAllUsers();

        [OperationContract]
        [WebGet(UriTemplate = "/CurrentEquipmentCommand/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentCurrentCommandData> GetCurrentEquipmentCommand();

        [OperationContract]
        [WebGet(UriTemplate = "/WorkOrderIdentifiers/", ResponseFormat = WebMessageFormat.Json)]
        List<WorkOrderIdentifier> GetAllWorkOrderIdentifiers();

        [OperationContract]
        [WebGet(UriTemplate = "/CurrentUser/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentCurrentUserData> GetCurrentUser();

        [OperationContract]
        [WebGet(UriTemplate = "/CurrentCustomCommand/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentCurrentCustomCommandData> GetCurrentCustomCommand();

        [OperationContract]
        [WebGet(UriTemplate = "/AllCurrentData1/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentAllCurrentData1> GetAllCurrentData1();

        [OperationContract]
        [WebGet(UriTemplate = "/AllCurrentData2/", ResponseFormat = WebMessageFormat.Json)]
        List<EquipmentAllCurrentData> GetAllCurrentData2();

        /// <summary>
        /// Same array-in-body pattern as AllEquipmentStatusesForEquipments, returning per-equipment
        /// current data as JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/AllCurrentDataForEquipments/", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        IList<AllCurrentEquipmentData> GetAllCurrentDataForEquipments(int[] pEquipmentIds);

        /// <summary>
        /// Mixes sources: pUserId and pMACAddress come from the two path segments, while
        /// pEquipmentIds is the bare JSON body. No ResponseFormat is set, so the result uses the
        /// attribute default rather than JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/AllCurrentDataForEquipment/{pUserId}/{pMACAddress}", RequestFormat = WebMessageFormat.Json)]
        IList<AllCurrentEquipmentData> GetAllCurrentDataForEquipment(string pUserId, string pMACAddress, int[] pEquipmentIds);

        [OperationContract]
        [WebGet(UriTemplate = "/ODILayout/", ResponseFormat = WebMessageFormat.Json)]
        ODILayout GetODILayout();

        [OperationContract]
        [WebGet(UriTemplate = "/AllEquipmentODILayouts/", ResponseFormat = WebMessageFormat.Json)]
        IList<ODILayout> GetAllEquipmentODILayouts();

        /// <summary>
        /// The template names {UserId} and {MACAddress} differ in case from the parameter userId;
        /// WCF matches template variables to parameters case-insensitively, so both still bind.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetDeviceEquipment/{UserId}/{MACAddress}", ResponseFormat = WebMessageFormat.Json)]
        DeviceEquipmentAssignmentData GetDeviceEquipment(string userId, string MACAddress);

        /// <summary>
        /// Same path shape and binding as GetDeviceEquipment, under a separate route.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetDeviceEquipmentLogin/{UserId}/{MACAddress}", ResponseFormat = WebMessageFormat.Json)]
        DeviceEquipmentAssignmentData GetDeviceEquipmentLogin(string userId, string MACAddress);

        /// <summary>
        /// The id comes from the URL and the body is sent bare.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/SamplePost/{id}", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        string SamplePost(string id);

        /// <summary>
        /// Bare JSON in and out: the CompositeType body is the whole request and the returned
        /// instance is the whole response.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/TestMethod", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        CompositeType TestMethod(CompositeType value);

        /// <summary>
        /// fileName and fileType come from the path, and the Stream receives the raw request body.
        /// WCF accepts a Stream body parameter only when it is the sole body parameter, as it is
        /// here.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/FileUpload/{fileName}/{fileType}", Method = "POST")]
        int FileUpload(string fileName, string fileType, Stream fileStream);

        /// <summary>
        /// Takes the whole equipment list in one body; like UpdateEquipmentCommunicationSetting
        /// below, it leaves formats at the attribute defaults.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateEquipments/", Method = "POST")]
        bool UpdateEquipments(List<Equipment> equipments);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateEquipmentCommunicationSetting/", Method = "POST")]
        bool UpdateEquipmentCommunicationSetting(EquipmentCommunicationSetting equipmentCommunicationSetting);

        /// <summary>
        /// filterType and parameters each bind to exactly one path segment.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetEquipmentWorkOrders/{filterType}/{parameters}", ResponseFormat = WebMessageFormat.Json)]
        EquipmentWorkOrderData GetEquipmentWorkOrders(string filterType, string parameters);

        /// <summary>
        /// All four filters are required path segments, so a URL with fewer segments does not match
        /// this route; NoteHistoryData is the current-data type chosen by the alias at the top.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetNoteHistoryData/{equipmentId}/{currentUserFilter}/{currentPartNumberFilter}/{currentWorkOrderNumberFilter}", ResponseFormat = WebMessageFormat.Json)]
        IList<NoteHistoryData> GetNoteHistoryData(string equipmentId, string currentUserFilter, string currentPartNumberFilter, string currentWorkOrderNumberFilter);

        /// <summary>
        /// Returns a Stream, so the implementation writes the response bytes itself instead of WCF
        /// serialising an object; the route is a fixed path with no variables.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/SSDP/description", ResponseFormat = WebMessageFormat.Xml)]
        Stream GetDeviceUpnpInfo();
    }
}
