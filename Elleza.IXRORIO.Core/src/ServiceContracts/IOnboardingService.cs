/*
 * Declares the WCF web contract behind equipment onboarding. It covers onboarding state, plants,
 * equipment, shift groups, shifts, shift hours, equipment-to-shift-group links, shift breaks with
 * their validity checks, the account license, lookup tables, DX services, and a final call that
 * takes OnboardingWizardData. The plant, equipment, shift group, shift, shift hour and shift break
 * regions repeat one pattern: GET for all, GET by id from a path segment, POST to create, and PUT
 * to update. Routes are grouped under a leading segment per region, so clients build URLs from
 * these templates rather than from method names.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Onboarding;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts {

    [ServiceContract]
    public interface IOnboardingService {

        /// <summary>
        /// Returns int?, so the response can be null instead of a number; the {Id} path variable
        /// binds to the Id parameter.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetOnboardingState/{Id}")]
        int? GetOnboardingState(string Id);


        #region PLANT

        [OperationContract]
        [WebGet(UriTemplate = "/Plant/GetPlants")]
        List<Plant> GetPlants();

        [OperationContract]
        [WebGet(UriTemplate = "/Plant/GetPlant/{id}")]
        Plant GetPlant(string id);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/Plant/CreatePlant")]
        Plant CreatePlant(Plant instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/Plant/UpdatePlant")]
        bool UpdatePlant(Plant instance);

        #endregion

        #region EQUIPMENT

        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllEquipment/")]
        List<Equipment> GetAllEquipment();

        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetEquipment/{id}")]
        Equipment GetEquipment(string id);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/Equipment/CreateEquipment")]
        Equipment CreateEquipment(Equipment instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/Equipment/UpdateEquipment")]
        bool UpdateEquipment(Equipment instance);

        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllCopyAvailableEquipment/")]
        List<Equipment> GetAllCopyAvailableEquipment();

        /// <summary>
        /// Returns OnboardingWizardData for the equipment id in the path. OnboardingEquipment, at
        /// the end of this contract, accepts the same type.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetOnboardingWizardEquipment/{id}")]
        OnboardingWizardData GetOnboardingWizardEquipment(string id);

        #endregion

        #region SHIFT GROUP

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftGroups/GetAllShiftGroups/")]
        List<ShiftGroup> GetAllShiftGroups();

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftGroups/GetShiftGroup/{id}")]
        ShiftGroup GetShiftGroup(string id);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/ShiftGroups/CreateShiftGroup")]
        ShiftGroup CreateShiftGroup(ShiftGroup instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/ShiftGroups/UpdateShiftGroup")]
        bool UpdateShiftGroup(ShiftGroup instance);

        #endregion

        #region SHIFT

        [OperationContract]
        [WebGet(UriTemplate = "/Shifts/GetAllShifts/")]
        List<Shift> GetAllShifts();

        [OperationContract]
        [WebGet(UriTemplate = "/Shifts/GetShift/{id}")]
        Shift GetShift(string id);

        /// <summary>
        /// Create operations in these regions take the new instance in the POST body and return an
        /// instance of the same type, while update operations return only a bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/Shifts/CreateShift")]
        Shift CreateShift(Shift instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/Shifts/UpdateShift")]
        bool UpdateShift(Shift instance);


        #endregion

        #region SHIFT HOUR

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftHours/GetAllShiftHours/")]
        List<ShiftHour> GetAllShiftHours();

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftHours/GetShiftHour/{id}")]
        ShiftHour GetShiftHour(string id);

        /// <summary>
        /// Filters shift hours by the shift id given in the path.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ShiftHours/GetAllShiftHoursByShiftId/{id}")]
        List<ShiftHour> GetAllShiftHoursByShiftId(string id);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/ShiftHours/CreateShiftHour")]
        ShiftHour CreateShiftHour(ShiftHour instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/ShiftHours/UpdateShiftHour")]
        bool UpdateShiftHour(ShiftHour instance);

        #endregion

        #region EQUIPMENT SHIFT GROUP

        [OperationContract]
        [WebGet(UriTemplate = "/EquipmentShiftGroup/GetAllEquipmentByShiftGroupId/{id}")]
        List<Equipment_ShiftGroup> GetAllEquipmentByShiftGroupId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/EquipmentShiftGroup/GetActiveEquipmentByShiftGroupId/{id}")]
        List<Equipment_ShiftGroup> GetActiveEquipmentByShiftGroupId(string id);

        /// <summary>
        /// Takes a whole list of links in one PUT body; RemoveEquipmentShiftGroups takes the same
        /// list type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/EquipmentShiftGroup/UpdateEquipmentShiftGroups")]
        bool UpdateEquipmentShiftGroups(List<Equipment_ShiftGroup> instanceList);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/EquipmentShiftGroup/RemoveEquipmentShiftGroups")]
        bool RemoveEquipmentShiftGroups(List<Equipment_ShiftGroup> instanceList);

        #endregion

        #region Shift Break

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftBreaks/GetAllShiftBreaks")]
        List<ShiftBreak> GetAllShiftBreaks();

        /// <summary>
        /// The route is ShiftBreaksByShiftId, without the GetAll prefix the method name has, so
        /// clients must use the route exactly as written.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ShiftBreaks/ShiftBreaksByShiftId/{id}")]
        List<ShiftBreak> GetAllShiftBreaksByShiftId(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftBreaks/GetShiftBreak/{id}")]
        ShiftBreak GetShiftBreak(string id);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/ShiftBreaks/CreateShiftBreak")]
        ShiftBreak CreateShiftBreak(ShiftBreak instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/ShiftBreaks/UpdateShiftBreak")]
        bool UpdateShiftBreak(ShiftBreak instance);

        [OperationContract]
        [WebGet(UriTemplate = "/ShiftBreaks/GetAllShiftBreaksByEquipmentStatusId/{id}")]
        List<ShiftBreak> GetAllShiftBreaksByEquipmentStatusId(string id);


        [OperationContract]
        [WebGet(UriTemplate = "/ShiftBreaks/GetAllShiftBreaksByShiftHourId/{id}")]
        List<ShiftBreak> GetAllShiftBreaksByShiftHourId(string id);

        /// <summary>
        /// Uses PUT to carry the break in the body although the result is only a bool. The next
        /// three checks do the same with a ShiftHour, a list of ShiftHour and a ShiftBreak.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/ShiftBreaks/IsValidShiftBreakInShiftHours")]
        bool IsValidShiftBreakInShiftHours(ShiftBreak instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/ShiftBreaks/IsShiftBreaksInShiftHour")]
        bool IsShiftBreaksInShiftHour(ShiftHour instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/ShiftBreaks/IsShiftBreaksInShiftHours")]
        bool IsShiftBreaksInShiftHours(List<ShiftHour> instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/ShiftBreaks/IsOverlapingShiftBreaks")]
        bool IsOverlapingShiftBreaks(ShiftBreak instance);

        #endregion

        #region Account

        /// <summary>
        /// Takes no parameters and returns the license as a string.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Account/GetLicense")]
        string GetAccountLicense();

        #endregion

        #region Lookup tables

        /// <summary>
        /// Every lookup-table read in this region sits under /Equipment and takes no parameters,
        /// except GetAllEquipmentOptionByOptionTypeId, which filters by the option type id in the
        /// path.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllEquipmentMake")]
        List<EquipmentMake_ref> GetAllEquipmentMake();

        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllEquipmentModel")]
        List<EquipmentModel_ref> GetAllEquipmentModel();

        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllEquipmentControlType")]
        List<EquipmentControlType_ref> GetAllEquipmentControlType();

        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllEquipmentOptionType")]
        List<EquipmentOptionType> GetAllEquipmentOptionType();

        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllEquipmentOption")]
        List<EquipmentOption_ref> GetAllEquipmentOption();

        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllEquipmentOptionByOptionTypeId/{optionTypeId}")]
        List<EquipmentOption_ref> GetAllEquipmentOptionByOptionTypeId(string optionTypeId);

        /// <summary>
        /// When WCF's data contract JSON serializer writes this dictionary, it produces an array of
        /// Key/Value pairs rather than a JSON object, and clients must read it that way.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllCommunicationType")]
        Dictionary<string, OnboardingCommunicationType> GetAllCommunicationType();

        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllHeidenhainCNCType")]
        Dictionary<string, string> GetAllHeidenhainCNCType();


        [OperationContract]
        [WebGet(UriTemplate = "/Equipment/GetAllHeidenhainCNCTypePorts")]
        Dictionary<string, string> GetAllHeidenhainCNCTypePorts();

        #endregion

        #region DX Service

        [OperationContract]
        [WebGet(UriTemplate = "/DXService/GetAllDXService")]
        List<DxService> GetAllDXService();
        #endregion

        /// <summary>
        /// Takes the whole wizard payload in the POST body and returns a string. Its route sits
        /// under /Equipment even though it is declared outside the Equipment region.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/Equipment/OnboardingEquipment")]
        string OnboardingEquipment(OnboardingWizardData data);
    }
}
