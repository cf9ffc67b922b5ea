/*
 * Declares the WCF REST contract for shift scheduling data: shift groups, the shifts in a group,
 * the shift hours in a shift, the breaks in those hours, and the links between equipment and shift
 * groups. Each operation maps an HTTP verb and URI template onto a method. Reads use GET with ids
 * taken from the path as strings. Creates use POST, while updates, bulk changes and entity-based
 * checks use PUT with the entity or list in the request body. Only
 * GetAllShiftHoursHistIdsByStopTime returns a raw Stream; the rest return data contracts or a
 * bool.
 */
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
        /// The empty template binds to the service base address itself. That same address also
        /// takes POST (CreateShiftGroup) and PUT (UpdateShiftGroup), and only the HTTP method tells
        /// the three apart.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<ShiftGroup> GetAllShiftGroups();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllActiveShiftGroups")]
        List<ShiftGroup> GetAllActiveShiftGroups();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllShiftGroupsUser")]
        List<ShiftGroup> GetAllShiftGroupsUser();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllActiveShiftGroupsUser")]
        List<ShiftGroup> GetAllActiveShiftGroupsUser();

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftGroupsByPlantId/{id}")]
        List<ShiftGroup> GetAllShiftGroupsByPlantId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftGroupById/{id}")]
        ShiftGroup GetShiftGroupById(string id);

        /// <summary>
        /// The bare {id} template takes any single path segment, so it shares the one-segment space
        /// with literal routes in this contract such as /Shifts and /ShiftHours. UriTemplate path
        /// variables must be strings, which is why every id in this contract is typed string.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        ShiftGroup GetShiftGroup(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        ShiftGroup CreateShiftGroup(ShiftGroup instance);

        /// <summary>
        /// Reports the outcome only as a bool, unlike CreateShiftGroup, which returns a ShiftGroup.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateShiftGroup(ShiftGroup instance);

        /// <summary>
        /// A PUT with no body parameter: the only input is the id from the path, and the answer
        /// comes back as a bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ValidEquipmentForShiftGroupId/{id}", Method = "PUT")]
        bool ValidEquipmentForShiftGroupId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/Shifts")]
        List<Shift> GetAllShifts();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllActiveShifts")]
        List<Shift> GetAllActiveShifts();

        [OperationContract]
        [WebGet(UriTemplate = "/Shifts/ShiftsByShiftGroupId/{id}")]
        List<Shift> GetAllShiftsByShiftGroupId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/Shifts/ActiveShiftsByShiftGroupId/{id}")]
        List<Shift> GetAllActiveShiftsByShiftGroupId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/Shift/{id}")]
        Shift GetShift(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/Shifts/CreateShift", Method = "POST")]
        Shift CreateShift(Shift instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/Shifts/UpdateShift", Method = "PUT")]
        bool UpdateShift(Shift instance);

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftHours")]
        List<ShiftHour> GetAllShiftHours();

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftHours/ShiftHoursByShiftId/{id}")]
        List<ShiftHour> GetAllShiftHoursByShiftId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftHour/{id}")]
        ShiftHour GetShiftHour(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftHours/CreateShiftHour", Method = "POST")]
        ShiftHour CreateShiftHour(ShiftHour instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftHours/UpdateShiftHour", Method = "PUT")]
        bool UpdateShiftHour(ShiftHour instance);

        /// <summary>
        /// Bulk form of UpdateShiftHour: the whole list travels in one PUT body, and a single bool
        /// covers the entire list.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftHours/UpdateShiftHours", Method = "PUT")]
        bool UpdateShiftHours(List<ShiftHour> list);

        /// <summary>
        /// Although this is a check, it uses PUT because it takes a ShiftHour in the body, and a
        /// WebGet operation cannot carry a request body. OverlapMultiShiftHoursOnShifts does the
        /// same for a list.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftHours/OverlapShiftHoursOnShifts", Method = "PUT")]
        bool OverlapShiftHoursOnShifts(ShiftHour instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftHours/OverlapMultiShiftHoursOnShifts", Method = "PUT")]
        bool OverlapMultiShiftHoursOnShifts(List<ShiftHour> list);

        /// <summary>
        /// WCF writes the returned raw Stream as produced instead of serializing a data contract.
        /// The stop time arrives as one path segment string, and its parsing happens in the
        /// implementation.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ShiftHours/GetAllShiftHoursHistIdsByStopTime/{stoptime}")]
        Stream GetAllShiftHoursHistIdsByStopTime(string stoptime);

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftBreaks")]
        List<ShiftBreak> GetAllShiftBreaks();

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftBreaks/ShiftBreaksByShiftId/{id}")]
        List<ShiftBreak> GetAllShiftBreaksByShiftId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftBreak/{id}")]
        ShiftBreak GetShiftBreak(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftBreaks/CreateShiftBreak", Method = "POST")]
        ShiftBreak CreateShiftBreak(ShiftBreak instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftBreaks/UpdateShiftBreak", Method = "PUT")]
        bool UpdateShiftBreak(ShiftBreak instance);

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftBreaks/GetAllShiftBreaksByEquipmentStatusId/{id}")]
        List<ShiftBreak> GetAllShiftBreaksByEquipmentStatusId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftBreaks/GetAllShiftBreaksByShiftHourId/{id}")]
        List<ShiftBreak> GetAllShiftBreaksByShiftHourId(string id);

        /// <summary>
        /// This check and the other Is... checks below take their subject in a PUT body and return
        /// a bool. IsShiftBreaksInShiftHour sends one ShiftHour, while IsShiftBreaksInShiftHours
        /// sends a list.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftBreaks/IsValidShiftBreakInShiftHours", Method = "PUT")]
        bool IsValidShiftBreakInShiftHours(ShiftBreak instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftBreaks/IsShiftBreaksInShiftHour", Method = "PUT")]
        bool IsShiftBreaksInShiftHour(ShiftHour instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftBreaks/IsShiftBreaksInShiftHours", Method = "PUT")]
        bool IsShiftBreaksInShiftHours(List<ShiftHour> instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/ShiftBreaks/IsOverlapingShiftBreaks", Method = "PUT")]
        bool IsOverlapingShiftBreaks(ShiftBreak instance);

        /// <summary>
        /// Both write operations take a list of Equipment_ShiftGroup links in one PUT body. Removal
        /// is a PUT on its own route, not an HTTP DELETE.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/EquipmentShiftGroup/UpdateEquipmentShiftGroups", Method = "PUT")]
        bool UpdateEquipmentShiftGroups(List<Equipment_ShiftGroup> instanceList);

        [OperationContract]
        [WebInvoke(UriTemplate = "/EquipmentShiftGroup/RemoveEquipmentShiftGroups", Method = "PUT")]
        bool RemoveEquipmentShiftGroups(List<Equipment_ShiftGroup> instanceList);

        [OperationContract]
        [WebGet(UriTemplate = "/EquipmentShiftGroup/GetAllEquipmentByShiftGroupId/{id}")]
        List<Equipment_ShiftGroup> GetAllEquipmentByShiftGroupId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/EquipmentShiftGroup/GetActiveEquipmentByShiftGroupId/{id}")]
        List<Equipment_ShiftGroup> GetActiveEquipmentByShiftGroupId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/EquipmentShiftGroup/GetAllEquipmentByPlantId/{id}")]
        List<Equipment_ShiftGroup> GetAllEquipmentByPlantId(string id);

        /// <summary>
        /// The /REST/ prefix is part of the literal route, so clients must include it in the path.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/REST/ShiftBreaksWithShiftHours")]
        List<ShiftBreak> GetAllShiftBreaksWithShiftHours();
        [OperationContract]
        [WebGet(UriTemplate = "/REST/EquipmentByShiftGroups")]
        List<Equipment_ShiftGroup> GetAllEquipmentByShiftGroups();
    }
}
