/*
 * Declares the WCF REST contract for report group categories, report groups, their user-group
 * links and their equipment links. Reads use GET, while create, update and delete use POST or PUT
 * with the entity in the body. Single-segment literal routes such as ReportGroupsUser sit beside
 * the single-variable {id} template; UriTemplate matching prefers literal segments, so those
 * routes are not taken as ids.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Deletes here are expressed as PUT routes with a body, not as the DELETE verb.
    /// </summary>
    [ServiceContract]
    public interface IReportGroupService
    {
        #region Report Group Category

        #region Get

        /// <summary>
        /// Get all Report Group Categories
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ReportGroupCategory/")]
        List<ReportGroupCategory> GetAllReportGroupCategories();

        /// <summary>
        /// Get Report Group Category by id
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ReportGroupCategory/{id}")]
        ReportGroupCategory GetReportGroupCategory(string id);

        #endregion

        #region Create & Update
        /// <summary>
        /// Creates a new Report Group Category
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportGroupCategory/", Method = "POST")]
        ReportGroupCategory CreateReportGroupCategory(ReportGroupCategory instance);

        /// <summary>
        /// Updates an existing Report Group Category
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportGroupCategory/", Method = "PUT")]
        bool UpdateReportGroupCategory(ReportGroupCategory instance);
        #endregion

        #endregion

        #region Report Group SC
        #region Get
        /// <summary>
        /// Get all Report Groups
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<ReportGroup> GetAllReportGroups();

        /// <summary>
        /// Get All Report Groups by type
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ReportGroupType/{id}")]
        List<ReportGroup> GetAllReportGroupsByType(string id);

        /// <summary>
        /// Get Report Group by id
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        ReportGroup GetReportGroup(string id);

        #endregion

        #region Create & Update
        /// <summary>
        /// Create new Report Group
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        ReportGroup CreateReportGroup(ReportGroup instance);

        /// <summary>
        /// Update existing Report Group
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateReportGroup(ReportGroup instance);

        /// <summary>
        /// Delete existing Report Group
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/DeleteReportGroup/", Method = "PUT")]
        bool DeleteReportGroup(ReportGroup instance);

        #endregion

        #region For Users

        /// <summary>
        /// Matched by its literal segment before the {id} template of GetReportGroup.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ReportGroupsUser/")]
        List<ReportGroup> GetAllReportGroupsUser();

        #endregion

        #endregion

        #region report group user groups

        #region Get
        [OperationContract]
        [WebGet(UriTemplate = "/ReportGroups/UserGroup")]
        List<ReportGroup> GetAllReportGroupsUserGroup();

        #endregion

        #region Create & Update
        /// <summary>
        /// Shares /UserGroup/ with UpdateReportGroupUserGroup; the verb decides which one runs.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UserGroup/", Method = "POST")]
        ReportGroup CreateReportGroupUserGroup(ReportGroup instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UserGroup/", Method = "PUT")]
        bool UpdateReportGroupUserGroup(ReportGroup instance);

        /// <summary>
        /// id binds from the path and the list of int user-group ids is the single bare body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportGroup/usergroups/{id}", Method = "PUT")]
        bool UpdateReportGroupUserGroups(string id, List<int> userGroups);

        /// <summary>
        /// Deletion goes through PUT with the ReportGroup in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/DeleteReportGroupUserGroups/", Method = "PUT")]
        bool DeleteReportGroupUserGroups(ReportGroup instance);

        #endregion

        #endregion

        #region Report Group Equipments
        [OperationContract]
        [WebGet(UriTemplate = "/ReportGroup/Equipments")]
        List<ReportGroupEquipment> GetAllReportGroupEquipments();


        /// <summary>
        /// Returns ReportGroup objects, not a link type, under the /ReportGroup/UserGroups route.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/ReportGroup/UserGroups")]
        List<Elleza.IXRORIO.Core.DataContracts.Tenants.ReportGroup> GetAllReportGroupUserGroups();


        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportGroup/UpdateReportGroupEquipments", Method = "PUT")]
        bool UpdateReportGroupEquipments(List<ReportGroupEquipment> instanceList);

        /// <summary>
        /// Removal is a PUT that takes the full list of ReportGroupEquipment links as one body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ReportGroup/RemoveReportGroupEquipments", Method = "PUT")]
        bool RemoveReportGroupEquipments(List<ReportGroupEquipment> instanceList);
        #endregion
    }
}
