/*
 * Declares the WCF REST contract for equipment data: equipment records, equipment groups,
 * statuses, status types, status groups and their assignments, connectivity events, downtime sums,
 * per-service settings and note history, and the reference lists used when onboarding a machine.
 * Each operation is bound to an HTTP verb and a URI template relative to the service's base
 * address. WebGet operations take arguments only from template variables. WebInvoke operations
 * receive their one non-template parameter as the deserialized request body. Several templates
 * share a path under different verbs, so the verb alone picks the operation.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Onboarding;
using NodaTime;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract()]
    public interface IEquipmentService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipments/")]
        List<Equipment> GetAllEquipments();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentsNotConnected/")]
        List<Equipment> GetAllEquipmentsNotConnected();

        /// <summary>
        /// The template variable binds by name to the string parameter, so the service id arrives
        /// as text and any conversion is left to the implementing class.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentsOrphanedForDxService/{p_sDxServiceId}")]
        List<Equipment> GetAllEquipmentsOrphanedForDxService(string p_sDxServiceId);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllAvailableEquipments/")]
        List<Equipment> GetAllAvailableEquipments();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllCopyAvailableEquipment/")]
        List<Equipment> GetAllCopyAvailableEquipment();

        /// <summary>
        /// The group id is taken from the last path segment, as in
        /// /GetAllAvailableEquipmentsWithAssignedEquipmentGroup/12, where it reaches the method as
        /// the string "12".
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllAvailableEquipmentsWithAssignedEquipmentGroup/{p_sEquipmentGroupId}")]
        List<Equipment> GetAllAvailableEquipmentsWithAssignedEquipmentGroup(string p_sEquipmentGroupId);

        [OperationContract]
        [WebGet(UriTemplate = "/GetFullEquipmentEntry/")]
        List<Equipment> GetFullEquipmentEntry();

        [OperationContract]
        [WebGet(UriTemplate = "/GetFullEquipmentEntryIncludingNoDXService/")]
        List<Equipment> GetFullEquipmentEntryIncludingNoDXService();

        [OperationContract]
        [WebGet(UriTemplate = "/GetFullEquipment/")]
        List<Equipment> GetFullEquipment();

        [OperationContract]
        [WebGet(UriTemplate = "/GetActiveFullEquipment/")]
        List<Equipment> GetActiveFullEquipment();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentHavingEquipmentProcesses/")]
        List<Equipment> GetAllEquipmentHavingEquipmentProcesses();

        /// <summary>
        /// This takes no arguments, so it covers log settings for every DxService the
        /// implementation can see.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllDxServiceLogSettings/")]
        List<DxServiceLogSetting> GetAllDxServiceLogSettings();

        /// <summary>
        /// The same {p_dxServiceId} segment feeds this operation and GetCurrentConnectivityEvents
        /// below. The two return different element types, ConnectivityEvent and
        /// CurrentConnectivityEvent.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetMostRecentConnectivityEvents/{p_dxServiceId}")]
        List<ConnectivityEvent> GetMostRecentConnectivityEvents(string p_dxServiceId);

        [OperationContract]
        [WebGet(UriTemplate = "/GetCurrentConnectivityEvents/{p_dxServiceId}")]
        List<CurrentConnectivityEvent> GetCurrentConnectivityEvents(string p_dxServiceId);

        /// <summary>
        /// The route's literal first segment is p_connectivityType, not the method name, so clients
        /// must request /p_connectivityType/{type} to reach this operation.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/p_connectivityType/{p_connectivityType}")]
        List<ConnectivityEvent> GetMostRecentConnectivityEventsByType(string p_connectivityType);

        /// <summary>
        /// A lone variable segment matches any one-segment GET path that no literal template
        /// claims. A request for /GetAllEquipments/ therefore goes to that operation, not here.
        /// Adding a new one-segment literal route would hide any equipment id spelled the same way.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        Equipment GetEquipment(string id);

        /// <summary>
        /// The empty template puts this at the base address. A PUT to that same address reaches
        /// UpdateEquipment instead, so the HTTP verb decides between create and bulk update.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        Equipment CreateEquipment(Equipment instance);

        /// <summary>
        /// A single-record update needs its own path, because a PUT to the base address is already
        /// bound to the list overload.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateOneEquipment", Method = "PUT")]
        bool UpdateOneEquipment(Equipment instance);

        /// <summary>
        /// The whole list travels as the request body. No id appears in the URL, so each element
        /// must carry its own identity.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateEquipment(List<Equipment> instance);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentByUser")]
        List<Equipment> GetAllEquipmentByUser();

        /// <summary>
        /// /Groups/ serves GET for the full list, POST for create and PUT for update, and
        /// /Groups/{id} serves a single group.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Groups/")]
        List<EquipmentGroup> GetAllEquipmentsGroups();

        [OperationContract]
        [WebGet(UriTemplate = "/Groups/{id}")]
        EquipmentGroup GetEquipmentGroup(string id);

        /// <summary>
        /// Unlike /Groups/{id}, this returns the equipment assigned to the group rather than the
        /// group record itself.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/Groups/{id}")]
        List<Equipment> GetEquipmentsByGroup(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/Groups/", Method = "POST")]
        EquipmentGroup CreateEquipmentGroup(EquipmentGroup instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/Groups/", Method = "PUT")]
        bool UpdateEquipmentGroup(EquipmentGroup instance);

        /// <summary>
        /// /status/ is shared by this GET, the POST create and the PUT update below. The verb
        /// selects the operation.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/status/")]
        List<EquipmentStatus> GetAllEquipmentsStatuses();

        [OperationContract]
        [WebGet(UriTemplate = "/StatusSpecificDowntimes/")]
        List<EquipmentStatusListData> GetEquipmentStatusSpecificDowntimes();

        [OperationContract]
        [WebGet(UriTemplate = "/statuschild/")]
        List<EquipmentStatus> GetAllEquipmentStatus();


        [OperationContract]
        [WebGet(UriTemplate = "/statustypes/")]
        List<EquipmentStatusType> GetAllEquipmentsStatusTypes();

        /// <summary>
        /// A request for /status/Current matches the literal template of
        /// GetCurrentEquipmentStatusEvents ahead of this variable one, so a status whose id is the
        /// text "Current" cannot be fetched here.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/status/{id}")]
        EquipmentStatus GetEquipmentStatus(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/status/", Method = "PUT")]
        bool UpdateEquipmentStatus(EquipmentStatus instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/status/", Method = "POST")]
        EquipmentStatus CreateEquipmentStatus(EquipmentStatus instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/statustypes/", Method = "PUT")]
        bool UpdateEquipmentStatusType(EquipmentStatusType instance);

        [OperationContract]
        [WebGet(UriTemplate = "/ByReportGroup/{id}")]
        List<Equipment> GetEquipmentsByReportGroup(string id);

        /// <summary>
        /// The response is a list of status events, not status definitions, so its element type
        /// differs from every other /status/ route.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/status/Current")]
        List<EquipmentStatusEvent> GetCurrentEquipmentStatusEvents();

        [OperationContract]
        [WebGet(UriTemplate = "/Equipments/ReportGroup")]
        List<Equipment> GetAllEquipmentsReportGroup();

        [OperationContract]
        [WebGet(UriTemplate = "/EqStatusGroups/all")]
        List<EquipmentStatusGroup> GetAllEquipmentsStatusGroups();

        /// <summary>
        /// POST on EqStatusGroups/ creates a group and PUT on the same path updates one.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "EqStatusGroups/", Method = "POST")]
        EquipmentStatusGroup CreateEquipmentStatusGroup(EquipmentStatusGroup instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "EqStatusGroups/", Method = "PUT")]
        bool UpdateEquipmentStatusGroup(EquipmentStatusGroup instance);

        [OperationContract]
        [WebGet(UriTemplate = "/EqStatusGroupsAndStatus/all")]
        List<EquipmentStatusGroup_EquipmentStatus> GetAllEquipmentsStatusAndStatusGroups();

        /// <summary>
        /// PUT and POST share EqStatusGroupsAndStatus/. Here POST is bound to the delete operation,
        /// not to a create. Both return a list of pairings.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "EqStatusGroupsAndStatus/", Method = "PUT")]
        List<EquipmentStatusGroup_EquipmentStatus> UpdateEquipmentStatusAndStatusGroup(EquipmentStatusGroup_EquipmentStatus instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "EqStatusGroupsAndStatus/", Method = "POST")]
        List<EquipmentStatusGroup_EquipmentStatus> DeleteEquipmentStatusAndStatusGroup(EquipmentStatusGroup_EquipmentStatus instance);

        [OperationContract]
        [WebGet(UriTemplate = "/EquipmentStatusGroupAssignments")]
        List<EquipmentStatusGroupAssignment> GetAllEquipmentStatusGroupAssignments();

        /// <summary>
        /// Creation here uses PUT with a list body, unlike the other create operations in this
        /// contract, which use POST.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "CreateEquipmentStatusGroupAssignments", Method = "PUT")]
        bool CreateEquipmentStatusGroupAssignments(List<EquipmentStatusGroupAssignment> instances);

        [OperationContract]
        [WebGet(UriTemplate = "/pphDowntimeSum/")]
        List<PPHDowntimeSum> GetPPHDowntimeSum();

        /// <summary>
        /// A List&lt;int&gt; cannot be bound from a URI template variable, so the equipment ids
        /// travel as the PUT body, for example [4, 9, 15].
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdatePPHDowntimeEvents/", Method = "PUT")]
        bool UpdatePPHDowntimeEvents(List<int> equipmentIds);

        /// <summary>
        /// The service id comes from the path, and the response lists the equipment settings for
        /// that DxService.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllDxEquipmentSetting/{p_serviceId}")]
        List<EquipmentSetting> GetAllDxEquipmentSetting(string p_serviceId);

        /// <summary>
        /// The result is a bare string, not a data contract, so callers get a single serialized
        /// text value.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetToolOffsetOption/{p_sEquipmentId}")]
        string GetToolOffsetOption(string p_sEquipmentId);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllDxNoteHistory/{p_serviceId}")]
        List<NoteHistoryData> GetAllDxNoteHistory(string p_serviceId);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentMake")]
        List<EquipmentMake_ref> GetAllEquipmentMake();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentModel")]
        List<EquipmentModel_ref> GetAllEquipmentModel();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentControlType")]
        List<EquipmentControlType_ref> GetAllEquipmentControlType();


        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentOption")]
        List<EquipmentOption_ref> GetAllEquipmentOption();

        /// <summary>
        /// The option type id arrives as a string path segment, like every template variable here,
        /// and the implementation converts it.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentOptionByOptionTypeId/{optionTypeId}")]
        List<EquipmentOption_ref> GetAllEquipmentOptionByOptionTypeId(string optionTypeId);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentOptionType")]
        List<EquipmentOptionType> GetAllEquipmentOptionType();


        /// <summary>
        /// The route is GetAllConnectionType while the method is GetAllCommunicationType, so
        /// clients must call the route name. The WCF data contract serializers send a Dictionary as
        /// a list of key/value entries, not as an object keyed by name.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllConnectionType")]
        Dictionary<string, OnboardingCommunicationType> GetAllCommunicationType();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllHeidenhainCNCType")]
        Dictionary<string, string> GetAllHeidenhainCNCType();

        /// <summary>
        /// This uses the same string-to-string dictionary shape as GetAllHeidenhainCNCType, so both
        /// reach clients as key/value entry lists.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllHeidenhainCNCTypePorts")]
        Dictionary<string, string> GetAllHeidenhainCNCTypePorts();

    }
}
