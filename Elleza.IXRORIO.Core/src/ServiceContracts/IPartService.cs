/*
 * Declares the WCF REST contract for part numbers, part counts and their types, groups and
 * assignments, part number status and count events, and part groups. Each operation is bound to an
 * HTTP method and route by WebGet or WebInvoke. Operations that return Stream hand back a raw
 * response body written by the implementation, while the others return data contracts that WCF
 * serializes. Path variables are all strings because UriTemplate binds path segments only to
 * string parameters, so ids and flags such as IsForced arrive as text and must be parsed by the
 * implementation.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;


namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Route templates here must stay unique per HTTP method.
    /// </summary>
    [ServiceContract]
    public interface IPartService
    {
        #region "Part Numbers"

        /// <summary>
        /// Returns a raw Stream, so the body format is chosen by the implementation, unlike
        /// GetPartNumbers, which returns a serialized List&lt;PartNumber&gt;.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPartNumbers/")]
        Stream GetAllPartNumbers();

        [OperationContract]
        [WebGet(UriTemplate = "/GetPartNumbers/")]
        List<PartNumber> GetPartNumbers();

        /// <summary>
        /// p_sPartGroupId is bound from the last path segment as a string.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPartNumbersWithAssignedPartGroup/{p_sPartGroupId}")]
        List<PartNumber> GetAllPartNumbersWithAssignedPartGroup(string p_sPartGroupId);

        [OperationContract]
        [WebGet(UriTemplate = "/GetPartNumber/{id}")]
        PartNumber GetPartNumber(string id);

        /// <summary>
        /// POST with the PartNumber as the single bare request body, answered with a PartNumber.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "CreatePartNumber", Method = "POST")]
        PartNumber CreatePartNumber(PartNumber instance);

        /// <summary>
        /// A separate POST route with the same body and return types as CreatePartNumber, so
        /// clients choose between them only by path.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "CreatePartNumberFromDX", Method = "POST")]
        PartNumber CreatePartNumberFromDX(PartNumber instance);

        /// <summary>
        /// PUT with the PartNumber in the body; the reply is only a bool, so callers get no updated
        /// entity back.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdatePartNumber", Method = "PUT")]
        bool UpdatePartNumber(PartNumber instance);

        /// <summary>
        /// Both segments arrive as strings, so IsForced must be parsed by the implementation; the
        /// response is a raw Stream.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetPartsForSync/{dxServiceID}/{IsForced}")]
        Stream GetPartsForSync(string dxServiceID, string IsForced);

        /// <summary>
        /// dxServiceID binds from the path and the Stream takes the whole raw request body; WCF
        /// allows a Stream parameter only as the sole body parameter, so no further body fields can
        /// be added here.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdatePartNumberSyncTable/{dxServiceID}", Method = "POST")]
        bool UpdatePartNumberSyncTable(string dxServiceID, Stream partNumbers);

        [OperationContract]
        [WebGet(UriTemplate = "/GetCurrentEquipmentParts/{dxServiceId}")]
        List<CurrentEquipmentPart> GetCurrentEquipmentParts(string dxServiceId);

        /// <summary>
        /// Same return type and path shape as GetCurrentEquipmentParts, but a distinct literal
        /// first segment keeps the two routes apart.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetCurrentEquipmentPartsIncludeWO/{dxServiceId}")]
        List<CurrentEquipmentPart> GetCurrentEquipmentPartsIncludeWO(string dxServiceId);

        [OperationContract]
        [WebGet(UriTemplate = "/GetCurrentEquipmentPartCountEvents/{dxServiceId}")]
        List<CurrentEquipmentPartCountEvent> GetCurrentEquipmentPartCountEvents(string dxServiceId);

        /// <summary>
        /// Overloaded methods in one contract need distinct OperationContract names, hence the
        /// explicit names on this method and the next; the two routes differ only by the trailing
        /// equipmentName segment, so a request with two variables lands here.
        /// </summary>
        [WebGet(UriTemplate = "/GetCurrentEquipmentPartCountEventsWO/{workOrderNumber}/{workOrderOperation}")]
        [OperationContract(Name = "GetCurrentEquipmentPartCountEventsWOBC")]
        List<CurrentEquipmentPartCountEvent> GetCurrentEquipmentPartCountEventsWO(string workOrderNumber, string workOrderOperation);

        /// <summary>
        /// A request with a third segment reaches this overload instead of the two-segment one
        /// above.
        /// </summary>
        [WebGet(UriTemplate = "/GetCurrentEquipmentPartCountEventsWO/{workOrderNumber}/{workOrderOperation}/{equipmentName}")]
        [OperationContract(Name = "GetCurrentEquipmentPartCountEventsWOToUse")]
        List<CurrentEquipmentPartCountEvent> GetCurrentEquipmentPartCountEventsWO(string workOrderNumber, string workOrderOperation, string equipmentName);

        [OperationContract]
        [WebGet(UriTemplate = "/GetWorkOrderOnDemandData/{workOrderNumber}/{workOrderOperation}/{equipmentName}")]
        WorkOrderOnDemandData GetWorkOrderOnDemandData(string workOrderNumber, string workOrderOperation, string equipmentName);

        #endregion

        #region "PartNumberStatus"
        /// <summary>
        /// Uses POST rather than GET so that the DataModifyFilter can travel as a request body; the
        /// result is a raw Stream.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetPartNumberStatusEventByFilter/", Method = "POST")]
        Stream GetPartNumberStatusEventByFilter(DataModifyFilter filter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdatePartNumberStatusEvent/", Method = "PUT")]
        bool UpdatePartNumberStatusEvent(PartNumberStatusEvent instance);

        /// <summary>
        /// Takes the whole list as one bare body, so a batch goes in a single PUT, and one bool is
        /// the only feedback for the entire batch.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdatePartNumberStatusEvents/", Method = "PUT")]
        bool UpdatePartNumberStatusEvents(List<PartNumberStatusEvent> instance);

        /// <summary>
        /// Removal is a POST carrying a list of id strings in the body rather than a DELETE route.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/RemovePartNumberStatusEvent/", Method = "POST")]
        bool RemovePartNumberStatusEvent(List<string> ids);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPartCountTypes/")]
        List<PartCountType> GetAllPartCountTypes();


        [OperationContract]
        [WebGet(UriTemplate = "/GetPartCountType/{id}")]
        PartCountType GetPartCountType(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "CreatePartCountType", Method = "POST")]
        PartCountType CreatePartCountType(PartCountType instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "UpdatePartCountType", Method = "PUT")]
        bool UpdatePartCountType(PartCountType instance);

        /// <summary>
        /// Follows the same filter-in-POST-body pattern as GetPartNumberStatusEventByFilter and
        /// also returns a raw Stream.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetPartCountEventByFilter/", Method = "POST")]
        Stream GetPartCountEventByFilter(DataModifyFilter filter);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdatePartCountEvent/", Method = "PUT")]
        bool UpdatePartCountEvent(PartCountEvent instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/RemovePartCountEvent/", Method = "POST")]
        bool RemovePartCountEvent(List<string> ids);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPartCounts/")]
        List<PartCount> GetAllPartCounts();

        /// <summary>
        /// Served at /ScrapReasons/ and returns PartCount items, the same type that
        /// GetAllPartCounts returns.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ScrapReasons/")]
        List<PartCount> GetAllScrapReasons();

        [OperationContract]
        [WebGet(UriTemplate = "/GetPartCount/{id}")]
        PartCount GetPartCount(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "CreatePartCount", Method = "POST")]
        PartCount CreatePartCount(PartCount instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "UpdatePartCount", Method = "PUT")]
        bool UpdatePartCount(PartCount instance);

        /// <summary>
        /// The {id} segment is passed as a string and selects a List&lt;PartCount&gt;.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPartCountByType/{id}")]
        List<PartCount> GetAllPartCountByType(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPartCountGroups/")]
        List<PartCountGroup> GetAllPartCountGroups();

        [OperationContract]
        [WebInvoke(UriTemplate = "CreatePartCountGroup", Method = "POST")]
        PartCountGroup CreatePartCountGroup(PartCountGroup instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "UpdatePartCountGroup", Method = "PUT")]
        bool UpdatePartCountGroup(PartCountGroup instance);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPartCountGroupsPerPartCounts/")]
        List<PartCountGroup_PartCount> GetAllPartCountGroupsPerPartCounts();

        /// <summary>
        /// This PUT returns a list of PartCountGroup_PartCount instead of the bool that the other
        /// updates return.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdatePartCountGroupAndPartCount/", Method = "PUT")]
        List<PartCountGroup_PartCount> UpdatePartCountGroupAndPartCount(PartCountGroup_PartCount instance);

        /// <summary>
        /// Callers reach this at EqStatusGroupsAndStatus/ with a POST whose body holds one
        /// PartCountGroup_PartCount; the reply is a list of that type.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "EqStatusGroupsAndStatus/", Method = "POST")]
        List<PartCountGroup_PartCount> DeletePartCountGroupAndPartCount(PartCountGroup_PartCount instance);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPartCountGroupAssignments/")]
        List<PartCountGroupAssignment> GetAllPartCountGroupAssignments();

        /// <summary>
        /// Creation is mapped to PUT and takes a batch list; a single bool reports the outcome.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "CreatePartCountGroupAssignments", Method = "PUT")]
        bool CreatePartCountGroupAssignments(List<PartCountGroupAssignment> instances);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPartGroups/")]
        List<PartGroup> GetAllPartGroups();

        #endregion

        [OperationContract]
        [WebGet(UriTemplate = "/GetPartGroup/{id}")]
        PartGroup GetPartGroup(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "/CreatePartGroup/", Method = "POST")]
        PartGroup CreatePartGroup(PartGroup instance);

        /// <summary>
        /// Like the other updates here, this is a PUT with the entity in the body and a bool
        /// result.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdatePartGroup/", Method = "PUT")]
        bool UpdatePartGroup(PartGroup instance);




    }
}
