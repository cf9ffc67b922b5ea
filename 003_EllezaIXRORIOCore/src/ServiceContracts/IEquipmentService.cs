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
    /// <summary>
    /// REST contract for machines, groups, statuses, status groups and reference lists. Literal
    /// routes such as "/status/" and "/Groups/" sit beside the catch-all "{id}" template, so new
    /// literal routes must not collide with a single-segment id.
    /// </summary>
    [ServiceContract()]
    public interface IEquipmentService
    {
        [WebGet(UriTemplate = "/GetAllEquipments/")]
        List<Equipment> GetAllEquipments();

        [WebGet(UriTemplate = "/GetAllEquipmentsNotConnected/")]
        List<Equipment> GetAllEquipmentsNotConnected();

        /// <summary>
        /// The service id arrives as a string path segment, because UriTemplate path variables must
        /// bind to string parameters.
        /// </summary>
        [WebGet(UriTemplate = "/GetAllEquipmentsOrphanedForDxService/{p_sDxServiceId}")]
        List<Equipment> GetAllEquipmentsOrphanedForDxService(string p_sDxServiceId);

        [WebGet(UriTemplate = "/GetAllAvailableEquipments/")]
        List<Equipment> GetAllAvailableEquipments();

        [WebGet(UriTemplate = "/GetAllCopyAvailableEquipment/")]
        List<Equipment> GetAllCopyAvailableEquipment();

        [WebGet(UriTemplate = "/GetAllAvailableEquipmentsWithAssignedEquipmentGroup/{p_sEquipmentGroupId}")]
        List<Equipment> GetAllAvailableEquipmentsWithAssignedEquipmentGroup(string p_sEquipmentGroupId);

        [WebGet(UriTemplate = "/GetFullEquipmentEntry/")]
        List<Equipment> GetFullEquipmentEntry();

        [WebGet(UriTemplate = "/GetFullEquipmentEntryIncludingNoDXService/")]
        List<Equipment> GetFullEquipmentEntryIncludingNoDXService();

        [WebGet(UriTemplate = "/GetFullEquipment/")]
        List<Equipment> GetFullEquipment();

        [WebGet(UriTemplate = "/GetActiveFullEquipment/")]
        List<Equipment> GetActiveFullEquipment();

        [WebGet(UriTemplate = "/GetAllEquipmentHavingEquipmentProcesses/")]
        List<Equipment> GetAllEquipmentHavingEquipmentProcesses();

        [WebGet(UriTemplate = "/GetAllDxServiceLogSettings/")]
        List<DxServiceLogSetting> GetAllDxServiceLogSettings();

        [WebGet(UriTemplate = "/GetMostRecentConnectivityEvents/{p_dxServiceId}")]
        List<ConnectivityEvent> GetMostRecentConnectivityEvents(string p_dxServiceId);

        [WebGet(UriTemplate = "/GetCurrentConnectivityEvents/{p_dxServiceId}")]
        List<CurrentConnectivityEvent> GetCurrentConnectivityEvents(string p_dxServiceId);

        /// <summary>
        /// The route segment is named after the parameter rather than the method, so callers must
        /// request "/p_connectivityType/{value}" exactly.
        /// </summary>
        [WebGet(UriTemplate = "/p_connectivityType/{p_connectivityType}")]
        List<ConnectivityEvent> GetMostRecentConnectivityEventsByType(string p_connectivityType);

        /// <summary>
        /// Single-segment catch-all: any GET with one segment that matches no literal template
        /// lands here with that segment as the id.
        /// </summary>
        [WebGet(UriTemplate = "{id}")]
        Equipment GetEquipment(string id);

        /// <summary>
        /// POST and PUT both bind to the empty template, so the HTTP verb alone selects creation or
        /// bulk update.
        /// </summary>
        [WebInvoke(UriTemplate = "", Method = "POST")]
        Equipment CreateEquipment(Equipment instance);

        /// <summary>
        /// Updates one machine, while the PUT on the empty route takes a list.
        /// </summary>
        [WebInvoke(UriTemplate = "/UpdateOneEquipment", Method = "PUT")]
        bool UpdateOneEquipment(Equipment instance);

        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateEquipment(List<Equipment> instance);

        /// <summary>
        /// No user is passed in, so the user is not taken from the route or the query.
        /// </summary>
        [WebGet(UriTemplate = "/GetAllEquipmentByUser")]
        List<Equipment> GetAllEquipmentByUser();

        [WebGet(UriTemplate = "/Groups/")]
        List<EquipmentGroup> GetAllEquipmentsGroups();

        [WebGet(UriTemplate = "/Groups/{id}")]
        EquipmentGroup GetEquipmentGroup(string id);

        [WebGet(UriTemplate = "/Equipment/Groups/{id}")]
        List<Equipment> GetEquipmentsByGroup(string id);

        [WebInvoke(UriTemplate = "/Groups/", Method = "POST")]
        EquipmentGroup CreateEquipmentGroup(EquipmentGroup instance);

        [WebInvoke(UriTemplate = "/Groups/", Method = "PUT")]
        bool UpdateEquipmentGroup(EquipmentGroup instance);

        [WebGet(UriTemplate = "/status/")]
        List<EquipmentStatus> GetAllEquipmentsStatuses();

        [WebGet(UriTemplate = "/StatusSpecificDowntimes/")]
        List<EquipmentStatusListData> GetEquipmentStatusSpecificDowntimes();

        [WebGet(UriTemplate = "/statuschild/")]
        List<EquipmentStatus> GetAllEquipmentStatus();


        [WebGet(UriTemplate = "/statustypes/")]
        List<EquipmentStatusType> GetAllEquipmentsStatusTypes();

        [WebGet(UriTemplate = "/status/{id}")]
        EquipmentStatus GetEquipmentStatus(string id);

        [WebInvoke(UriTemplate = "/status/", Method = "PUT")]
        bool UpdateEquipmentStatus(EquipmentStatus instance);

        [WebInvoke(UriTemplate = "/status/", Method = "POST")]
        EquipmentStatus CreateEquipmentStatus(EquipmentStatus instance);

        [WebInvoke(UriTemplate = "/statustypes/", Method = "PUT")]
        bool UpdateEquipmentStatusType(EquipmentStatusType instance);

        [WebGet(UriTemplate = "/ByReportGroup/{id}")]
        List<Equipment> GetEquipmentsByReportGroup(string id);

        [WebGet(UriTemplate = "/status/Current")]
        List<EquipmentStatusEvent> GetCurrentEquipmentStatusEvents();

        [WebGet(UriTemplate = "/Equipments/ReportGroup")]
        List<Equipment> GetAllEquipmentsReportGroup();

        [WebGet(UriTemplate = "/EqStatusGroups/all")]
        List<EquipmentStatusGroup> GetAllEquipmentsStatusGroups();

        [WebInvoke(UriTemplate = "EqStatusGroups/", Method = "POST")]
        EquipmentStatusGroup CreateEquipmentStatusGroup(EquipmentStatusGroup instance);

        [WebInvoke(UriTemplate = "EqStatusGroups/", Method = "PUT")]
        bool UpdateEquipmentStatusGroup(EquipmentStatusGroup instance);

        [WebGet(UriTemplate = "/EqStatusGroupsAndStatus/all")]
        List<EquipmentStatusGroup_EquipmentStatus> GetAllEquipmentsStatusAndStatusGroups();

        /// <summary>
        /// Returns the refreshed list of status/status-group pairs rather than a flag, so callers
        /// can redraw without another GET.
        /// </summary>
        [WebInvoke(UriTemplate = "EqStatusGroupsAndStatus/", Method = "PUT")]
        List<EquipmentStatusGroup_EquipmentStatus> UpdateEquipmentStatusAndStatusGroup(EquipmentStatusGroup_EquipmentStatus instance);

        /// <summary>
        /// Deletion goes through POST on the same route as the PUT, not through DELETE, so clients
        /// must send POST to remove a pair.
        /// </summary>
        [WebInvoke(UriTemplate = "EqStatusGroupsAndStatus/", Method = "POST")]
        List<EquipmentStatusGroup_EquipmentStatus> DeleteEquipmentStatusAndStatusGroup(EquipmentStatusGroup_EquipmentStatus instance);

        [WebGet(UriTemplate = "/EquipmentStatusGroupAssignments")]
        List<EquipmentStatusGroupAssignment> GetAllEquipmentStatusGroupAssignments();

        /// <summary>
        /// Bulk creation is exposed as PUT, even though the method name says create.
        /// </summary>
        [WebInvoke(UriTemplate = "CreateEquipmentStatusGroupAssignments", Method = "PUT")]
        bool CreateEquipmentStatusGroupAssignments(List<EquipmentStatusGroupAssignment> instances);

        [WebGet(UriTemplate = "/pphDowntimeSum/")]
        List<PPHDowntimeSum> GetPPHDowntimeSum();

        /// <summary>
        /// The body is a bare list of machine ids, and only those machines are targeted.
        /// </summary>
        [WebInvoke(UriTemplate = "/UpdatePPHDowntimeEvents/", Method = "PUT")]
        bool UpdatePPHDowntimeEvents(List<int> equipmentIds);

        [WebGet(UriTemplate = "/GetAllDxEquipmentSetting/{p_serviceId}")]
        List<EquipmentSetting> GetAllDxEquipmentSetting(string p_serviceId);

        [WebGet(UriTemplate = "/GetToolOffsetOption/{p_sEquipmentId}")]
        string GetToolOffsetOption(string p_sEquipmentId);

        [WebGet(UriTemplate = "/GetAllDxNoteHistory/{p_serviceId}")]
        List<NoteHistoryData> GetAllDxNoteHistory(string p_serviceId);

        [WebGet(UriTemplate = "/GetAllEquipmentMake")]
        List<EquipmentMake_ref> GetAllEquipmentMake();

        [WebGet(UriTemplate = "/GetAllEquipmentModel")]
        List<EquipmentModel_ref> GetAllEquipmentModel();

        [WebGet(UriTemplate = "/GetAllEquipmentControlType")]
        List<EquipmentControlType_ref> GetAllEquipmentControlType();


        [WebGet(UriTemplate = "/GetAllEquipmentOption")]
        List<EquipmentOption_ref> GetAllEquipmentOption();

        [WebGet(UriTemplate = "/GetAllEquipmentOptionByOptionTypeId/{optionTypeId}")]
        List<EquipmentOption_ref> GetAllEquipmentOptionByOptionTypeId(string optionTypeId);

        [WebGet(UriTemplate = "/GetAllEquipmentOptionType")]
        List<EquipmentOptionType> GetAllEquipmentOptionType();


        /// <summary>
        /// The route says ConnectionType while the method says CommunicationType; clients use the
        /// route.
        /// </summary>
        [WebGet(UriTemplate = "/GetAllConnectionType")]
        Dictionary<string, OnboardingCommunicationType> GetAllCommunicationType();

        [WebGet(UriTemplate = "/GetAllHeidenhainCNCType")]
        Dictionary<string, string> GetAllHeidenhainCNCType();

        [WebGet(UriTemplate = "/GetAllHeidenhainCNCTypePorts")]
        Dictionary<string, string> GetAllHeidenhainCNCTypePorts();

    }
}
