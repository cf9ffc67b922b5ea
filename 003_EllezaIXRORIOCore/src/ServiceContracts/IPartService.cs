using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;


namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Each method is an operation by convention, since WCF treats web-attributed members of a
    /// service contract as operations; route templates here must stay unique per HTTP method.
    /// </summary>
    [ServiceContract]
    public interface IPartService
    {
        #region "Part Numbers"

        /// <summary>
        /// Returns a raw stream instead of a typed list, so the body is written by the
        /// implementation and is not serialized by WCF.
        /// </summary>
        [WebGet(UriTemplate = "/GetAllPartNumbers/")]
        Stream GetAllPartNumbers();

        [WebGet(UriTemplate = "/GetPartNumbers/")]
        List<PartNumber> GetPartNumbers();

        [WebGet(UriTemplate = "/GetAllPartNumbersWithAssignedPartGroup/{p_sPartGroupId}")]
        List<PartNumber> GetAllPartNumbersWithAssignedPartGroup(string p_sPartGroupId);

        [WebGet(UriTemplate = "/GetPartNumber/{id}")]
        PartNumber GetPartNumber(string id);

        [WebInvoke(UriTemplate = "CreatePartNumber", Method = "POST")]
        PartNumber CreatePartNumber(PartNumber instance);

        /// <summary>
        /// Separate route from CreatePartNumber so that parts pushed by a DX service can be handled
        /// apart from user-created parts.
        /// </summary>
        [WebInvoke(UriTemplate = "CreatePartNumberFromDX", Method = "POST")]
        PartNumber CreatePartNumberFromDX(PartNumber instance);

        [WebInvoke(UriTemplate = "UpdatePartNumber", Method = "PUT")]
        bool UpdatePartNumber(PartNumber instance);

        /// <summary>
        /// IsForced arrives as a string because UriTemplate path segments bind only to strings
        /// here; the implementation has to parse it.
        /// </summary>
        [WebGet(UriTemplate = "/GetPartsForSync/{dxServiceID}/{IsForced}")]
        Stream GetPartsForSync(string dxServiceID, string IsForced);

        /// <summary>
        /// The part list is read from the raw request body stream, so the client must send it in
        /// the format the implementation expects.
        /// </summary>
        [WebInvoke(UriTemplate = "/UpdatePartNumberSyncTable/{dxServiceID}", Method = "POST")]
        bool UpdatePartNumberSyncTable(string dxServiceID, Stream partNumbers);

        [WebGet(UriTemplate = "/GetCurrentEquipmentParts/{dxServiceId}")]
        List<CurrentEquipmentPart> GetCurrentEquipmentParts(string dxServiceId);

        [WebGet(UriTemplate = "/GetCurrentEquipmentPartsIncludeWO/{dxServiceId}")]
        List<CurrentEquipmentPart> GetCurrentEquipmentPartsIncludeWO(string dxServiceId);

        [WebGet(UriTemplate = "/GetCurrentEquipmentPartCountEvents/{dxServiceId}")]
        List<CurrentEquipmentPartCountEvent> GetCurrentEquipmentPartCountEvents(string dxServiceId);

        /// <summary>
        /// The explicit Name keeps the two overloads distinct, because WCF needs a unique operation
        /// name per method and overloads otherwise collide.
        /// </summary>
        [WebGet(UriTemplate = "/GetCurrentEquipmentPartCountEventsWO/{workOrderNumber}/{workOrderOperation}")]
        [OperationContract(Name = "GetCurrentEquipmentPartCountEventsWOBC")]
        List<CurrentEquipmentPartCountEvent> GetCurrentEquipmentPartCountEventsWO(string workOrderNumber, string workOrderOperation);

        /// <summary>
        /// Same route with an extra equipment segment; the differing segment count lets the
        /// UriTemplate table tell this one apart from the two-segment form.
        /// </summary>
        [WebGet(UriTemplate = "/GetCurrentEquipmentPartCountEventsWO/{workOrderNumber}/{workOrderOperation}/{equipmentName}")]
        [OperationContract(Name = "GetCurrentEquipmentPartCountEventsWOToUse")]
        List<CurrentEquipmentPartCountEvent> GetCurrentEquipmentPartCountEventsWO(string workOrderNumber, string workOrderOperation, string equipmentName);

        [WebGet(UriTemplate = "/GetWorkOrderOnDemandData/{workOrderNumber}/{workOrderOperation}/{equipmentName}")]
        WorkOrderOnDemandData GetWorkOrderOnDemandData(string workOrderNumber, string workOrderOperation, string equipmentName);

        #endregion

        #region "PartNumberStatus"
        /// <summary>
        /// POST is used for a read so that the filter can travel in the request body.
        /// </summary>
        [WebInvoke(UriTemplate = "/GetPartNumberStatusEventByFilter/", Method = "POST")]
        Stream GetPartNumberStatusEventByFilter(DataModifyFilter filter);

        [WebInvoke(UriTemplate = "/UpdatePartNumberStatusEvent/", Method = "PUT")]
        bool UpdatePartNumberStatusEvent(PartNumberStatusEvent instance);

        [WebInvoke(UriTemplate = "/UpdatePartNumberStatusEvents/", Method = "PUT")]
        bool UpdatePartNumberStatusEvents(List<PartNumberStatusEvent> instance);

        /// <summary>
        /// Removal takes a list of ids in a POST body; an empty list gives the implementation
        /// nothing to remove.
        /// </summary>
        [WebInvoke(UriTemplate = "/RemovePartNumberStatusEvent/", Method = "POST")]
        bool RemovePartNumberStatusEvent(List<string> ids);

        [WebGet(UriTemplate = "/GetAllPartCountTypes/")]
        List<PartCountType> GetAllPartCountTypes();


        [WebGet(UriTemplate = "/GetPartCountType/{id}")]
        PartCountType GetPartCountType(string id);

        [WebInvoke(UriTemplate = "CreatePartCountType", Method = "POST")]
        PartCountType CreatePartCountType(PartCountType instance);

        [WebInvoke(UriTemplate = "UpdatePartCountType", Method = "PUT")]
        bool UpdatePartCountType(PartCountType instance);

        [WebInvoke(UriTemplate = "/GetPartCountEventByFilter/", Method = "POST")]
        Stream GetPartCountEventByFilter(DataModifyFilter filter);

        [WebInvoke(UriTemplate = "/UpdatePartCountEvent/", Method = "PUT")]
        bool UpdatePartCountEvent(PartCountEvent instance);

        [WebInvoke(UriTemplate = "/RemovePartCountEvent/", Method = "POST")]
        bool RemovePartCountEvent(List<string> ids);

        [WebGet(UriTemplate = "/GetAllPartCounts/")]
        List<PartCount> GetAllPartCounts();

        /// <summary>
        /// The route name differs from the method name; clients call /ScrapReasons/ and the result
        /// type is PartCount.
        /// </summary>
        [WebGet(UriTemplate = "/ScrapReasons/")]
        List<PartCount> GetAllScrapReasons();

        [WebGet(UriTemplate = "/GetPartCount/{id}")]
        PartCount GetPartCount(string id);

        [WebInvoke(UriTemplate = "CreatePartCount", Method = "POST")]
        PartCount CreatePartCount(PartCount instance);

        [WebInvoke(UriTemplate = "UpdatePartCount", Method = "PUT")]
        bool UpdatePartCount(PartCount instance);

        [WebGet(UriTemplate = "/GetAllPartCountByType/{id}")]
        List<PartCount> GetAllPartCountByType(string id);

        [WebGet(UriTemplate = "/GetAllPartCountGroups/")]
        List<PartCountGroup> GetAllPartCountGroups();

        [WebInvoke(UriTemplate = "CreatePartCountGroup", Method = "POST")]
        PartCountGroup CreatePartCountGroup(PartCountGroup instance);

        [WebInvoke(UriTemplate = "UpdatePartCountGroup", Method = "PUT")]
        bool UpdatePartCountGroup(PartCountGroup instance);

        [WebGet(UriTemplate = "/GetAllPartCountGroupsPerPartCounts/")]
        List<PartCountGroup_PartCount> GetAllPartCountGroupsPerPartCounts();

        [WebInvoke(UriTemplate = "UpdatePartCountGroupAndPartCount/", Method = "PUT")]
        List<PartCountGroup_PartCount> UpdatePartCountGroupAndPartCount(PartCountGroup_PartCount instance);

        /// <summary>
        /// The route name does not match the delete operation; clients must call
        /// EqStatusGroupsAndStatus/ to reach it, so renaming either side breaks existing callers.
        /// </summary>
        [WebInvoke(UriTemplate = "EqStatusGroupsAndStatus/", Method = "POST")]
        List<PartCountGroup_PartCount> DeletePartCountGroupAndPartCount(PartCountGroup_PartCount instance);

        [WebGet(UriTemplate = "/GetAllPartCountGroupAssignments/")]
        List<PartCountGroupAssignment> GetAllPartCountGroupAssignments();

        /// <summary>
        /// Create is bound to PUT, so clients must send PUT rather than POST for this call.
        /// </summary>
        [WebInvoke(UriTemplate = "CreatePartCountGroupAssignments", Method = "PUT")]
        bool CreatePartCountGroupAssignments(List<PartCountGroupAssignment> instances);

        [WebGet(UriTemplate = "/GetAllPartGroups/")]
        List<PartGroup> GetAllPartGroups();

        #endregion

        [WebGet(UriTemplate = "/GetPartGroup/{id}")]
        PartGroup GetPartGroup(string id);

        [WebInvoke(UriTemplate = "/CreatePartGroup/", Method = "POST")]
        PartGroup CreatePartGroup(PartGroup instance);

        [WebInvoke(UriTemplate = "/UpdatePartGroup/", Method = "PUT")]
        bool UpdatePartGroup(PartGroup instance);




    }
}
