namespace Elleza.IXRORIO.Core.ServiceContracts
{
    using Elleza.IXRORIO.Core.DataContracts.Tenants;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.IO;       // streams.

    [ServiceContract]
    public interface IShiftService
    {
        /// <summary>
        /// The empty template and "{id}" below both sit at the service root, so only a path with
        /// one extra segment reaches GetShiftGroup.
        /// </summary>
        [WebGet(UriTemplate = "")]
        List<ShiftGroup> GetAllShiftGroups();

        [WebGet(UriTemplate = "/GetAllActiveShiftGroups")]
        List<ShiftGroup> GetAllActiveShiftGroups();

        [WebGet(UriTemplate = "/GetAllShiftGroupsUser")]
        List<ShiftGroup> GetAllShiftGroupsUser();

        [WebGet(UriTemplate = "/GetAllActiveShiftGroupsUser")]
        List<ShiftGroup> GetAllActiveShiftGroupsUser();

        [WebGet(UriTemplate = "/ShiftGroupsByPlantId/{id}")]
        List<ShiftGroup> GetAllShiftGroupsByPlantId(string id);

        [WebGet(UriTemplate = "/ShiftGroupById/{id}")]
        ShiftGroup GetShiftGroupById(string id);

        /// <summary>
        /// Literal templates in this contract win over this wildcard, so a group id that equals one
        /// of those literal paths can never be fetched here.
        /// </summary>
        [WebGet(UriTemplate = "{id}")]
        ShiftGroup GetShiftGroup(string id);

        [WebInvoke(UriTemplate = "", Method = "POST")]
        ShiftGroup CreateShiftGroup(ShiftGroup instance);

        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateShiftGroup(ShiftGroup instance);

        /// <summary>
        /// Both this and the other PUT templates take a body or segment; PUT rather than GET is
        /// what lets a body be sent.
        /// </summary>
        [WebInvoke(UriTemplate = "/ValidEquipmentForShiftGroupId/{id}", Method = "PUT")]
        bool ValidEquipmentForShiftGroupId(string id);

        [WebGet(UriTemplate = "/Shifts")]
        List<Shift> GetAllShifts();

        [WebGet(UriTemplate = "/GetAllActiveShifts")]
        List<Shift> GetAllActiveShifts();

        [WebGet(UriTemplate = "/Shifts/ShiftsByShiftGroupId/{id}")]
        List<Shift> GetAllShiftsByShiftGroupId(string id);

        [WebGet(UriTemplate = "/Shifts/ActiveShiftsByShiftGroupId/{id}")]
        List<Shift> GetAllActiveShiftsByShiftGroupId(string id);

        [WebGet(UriTemplate = "/Shift/{id}")]
        Shift GetShift(string id);

        [WebInvoke(UriTemplate = "/Shifts/CreateShift", Method = "POST")]
        Shift CreateShift(Shift instance);

        [WebInvoke(UriTemplate = "/Shifts/UpdateShift", Method = "PUT")]
        bool UpdateShift(Shift instance);

        [WebGet(UriTemplate = "/ShiftHours")]
        List<ShiftHour> GetAllShiftHours();

        [WebGet(UriTemplate = "/ShiftHours/ShiftHoursByShiftId/{id}")]
        List<ShiftHour> GetAllShiftHoursByShiftId(string id);

        [WebGet(UriTemplate = "/ShiftHour/{id}")]
        ShiftHour GetShiftHour(string id);

        [WebInvoke(UriTemplate = "/ShiftHours/CreateShiftHour", Method = "POST")]
        ShiftHour CreateShiftHour(ShiftHour instance);

        [WebInvoke(UriTemplate = "/ShiftHours/UpdateShiftHour", Method = "PUT")]
        bool UpdateShiftHour(ShiftHour instance);

        [WebInvoke(UriTemplate = "/ShiftHours/UpdateShiftHours", Method = "PUT")]
        bool UpdateShiftHours(List<ShiftHour> list);

        /// <summary>
        /// This and the overlap checks below use PUT so the ShiftHour or ShiftBreak can travel in
        /// the body; they return a flag.
        /// </summary>
        [WebInvoke(UriTemplate = "/ShiftHours/OverlapShiftHoursOnShifts", Method = "PUT")]
        bool OverlapShiftHoursOnShifts(ShiftHour instance);

        [WebInvoke(UriTemplate = "/ShiftHours/OverlapMultiShiftHoursOnShifts", Method = "PUT")]
        bool OverlapMultiShiftHoursOnShifts(List<ShiftHour> list);

        /// <summary>
        /// The stop time arrives as a URI segment string, so any format with slashes or characters
        /// needing escape will not match the template.
        /// </summary>
        [WebGet(UriTemplate = "/ShiftHours/GetAllShiftHoursHistIdsByStopTime/{stoptime}")]
        Stream GetAllShiftHoursHistIdsByStopTime(string stoptime);

        [WebGet(UriTemplate = "/ShiftBreaks")]
        List<ShiftBreak> GetAllShiftBreaks();

        [WebGet(UriTemplate = "/ShiftBreaks/ShiftBreaksByShiftId/{id}")]
        List<ShiftBreak> GetAllShiftBreaksByShiftId(string id);

        [WebGet(UriTemplate = "/ShiftBreak/{id}")]
        ShiftBreak GetShiftBreak(string id);

        [WebInvoke(UriTemplate = "/ShiftBreaks/CreateShiftBreak", Method = "POST")]
        ShiftBreak CreateShiftBreak(ShiftBreak instance);

        [WebInvoke(UriTemplate = "/ShiftBreaks/UpdateShiftBreak", Method = "PUT")]
        bool UpdateShiftBreak(ShiftBreak instance);

        [WebGet(UriTemplate = "/ShiftBreaks/GetAllShiftBreaksByEquipmentStatusId/{id}")]
        List<ShiftBreak> GetAllShiftBreaksByEquipmentStatusId(string id);

        [WebGet(UriTemplate = "/ShiftBreaks/GetAllShiftBreaksByShiftHourId/{id}")]
        List<ShiftBreak> GetAllShiftBreaksByShiftHourId(string id);

        [WebInvoke(UriTemplate = "/ShiftBreaks/IsValidShiftBreakInShiftHours", Method = "PUT")]
        bool IsValidShiftBreakInShiftHours(ShiftBreak instance);

        [WebInvoke(UriTemplate = "/ShiftBreaks/IsShiftBreaksInShiftHour", Method = "PUT")]
        bool IsShiftBreaksInShiftHour(ShiftHour instance);

        [WebInvoke(UriTemplate = "/ShiftBreaks/IsShiftBreaksInShiftHours", Method = "PUT")]
        bool IsShiftBreaksInShiftHours(List<ShiftHour> instance);

        [WebInvoke(UriTemplate = "/ShiftBreaks/IsOverlapingShiftBreaks", Method = "PUT")]
        bool IsOverlapingShiftBreaks(ShiftBreak instance);

        [WebInvoke(UriTemplate = "/EquipmentShiftGroup/UpdateEquipmentShiftGroups", Method = "PUT")]
        bool UpdateEquipmentShiftGroups(List<Equipment_ShiftGroup> instanceList);

        [WebInvoke(UriTemplate = "/EquipmentShiftGroup/RemoveEquipmentShiftGroups", Method = "PUT")]
        bool RemoveEquipmentShiftGroups(List<Equipment_ShiftGroup> instanceList);

        [WebGet(UriTemplate = "/EquipmentShiftGroup/GetAllEquipmentByShiftGroupId/{id}")]
        List<Equipment_ShiftGroup> GetAllEquipmentByShiftGroupId(string id);

        [WebGet(UriTemplate = "/EquipmentShiftGroup/GetActiveEquipmentByShiftGroupId/{id}")]
        List<Equipment_ShiftGroup> GetActiveEquipmentByShiftGroupId(string id);

        [WebGet(UriTemplate = "/EquipmentShiftGroup/GetAllEquipmentByPlantId/{id}")]
        List<Equipment_ShiftGroup> GetAllEquipmentByPlantId(string id);

        /// <summary>
        /// The "/REST/" prefix keeps these two apart from the shorter "/ShiftBreaks" and
        /// "/EquipmentShiftGroup" paths.
        /// </summary>
        [WebGet(UriTemplate = "/REST/ShiftBreaksWithShiftHours")]
        List<ShiftBreak> GetAllShiftBreaksWithShiftHours();
        [WebGet(UriTemplate = "/REST/EquipmentByShiftGroups")]
        List<Equipment_ShiftGroup> GetAllEquipmentByShiftGroups();
    }
}
