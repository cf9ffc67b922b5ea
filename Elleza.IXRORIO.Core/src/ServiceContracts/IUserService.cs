/*
 * Declares the WCF REST contract for users and their access: user records and passwords, user
 * types, user groups and their members, the app sections and report groups tied to groups, and the
 * equipment assigned to users. Reads are GET with string ids from the path. Creates, password
 * actions and several multi-argument updates are POST, and most plain updates are PUT. Each
 * operation with more than one body parameter uses the wrapped body style. Operations declared
 * without a UriTemplate are reached at a path named after the method.
 */
namespace Elleza.IXRORIO.Core.ServiceContracts
{
    using Elleza.IXRORIO.Core.DataContracts.Generic;
    using Elleza.IXRORIO.Core.DataContracts.Tenants;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    
    [ServiceContract]
    public interface IUserService
    {
        /// <summary>
        /// The empty template is the base address: GET here lists users, and POST at the same
        /// address creates one through CreateUser.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<User> GetAllUsers();

        [OperationContract]
        [WebGet(UriTemplate = "/DXUsers/")]
        List<User> GetAllDXUsers();

        [OperationContract]
        [WebGet(UriTemplate = "/DXUserUserGroups/")]
        List<User_UserGroup> GetAllDXUserUserGroups();

        [OperationContract]
        [WebGet(UriTemplate = "/UserEquipment/")]
        List<User_Equipment> GetUser_Equipment();

        /// <summary>
        /// {id} matches any single path segment as a string, so it shares that space with literal
        /// one-segment routes such as /DXUsers/ and /APIUser/.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        User GetUser(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/APIUser/")]
        User GetAPIUser();
        
        /// <summary>
        /// p_userId is bound from the path. p_numberPasswords has no template variable, so it is
        /// the only body parameter and the default bare style applies. POST is needed because a GET
        /// cannot carry that body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/LatestPasswords/{p_userId}", Method = "POST")]
        List<string> GetLatestPasswords(string p_userId, int  p_numberPasswords);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        User CreateUser(User instance);
        
        /// <summary>
        /// With no UriTemplate given, WCF exposes this PUT at a path equal to the method name,
        /// UpdateUser. ChangePassword and ResetPassword below follow the same rule with POST.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT")]
        bool UpdateUser(User instance);

        /// <summary>
        /// All four parameters come from the body, so the wrapped style is required and each one is
        /// sent under its parameter name. The route is the method name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle =
            WebMessageBodyStyle.Wrapped)]
        bool UpdateUserAndDeleteMessagingTemplateAliases(User user, List<int> p_userGroupIds,
            bool p_deleteCompanyEmailAlias, bool p_deleteExternalEmailAlias);

        [OperationContract]
        [WebInvoke(Method = "POST")]
        bool ChangePassword(User instance);

        [OperationContract]
        [WebInvoke(Method = "POST")]
        bool ResetPassword(User p_instance);

        [OperationContract]
        [WebGet(UriTemplate = "/UserGroup/users/")]
        List<UserGroupUserData> GetAllUserGroupUsers();

        [OperationContract]
        [WebGet(UriTemplate = "/type/{id}")]
        UserType GetUserType(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/types/users/{id}")]
        List<User> GetUsersByType(string id);

        /// <summary>
        /// Both arguments are body parameters, so they are wrapped under the names p_userID and
        /// p_isExternal. The template has no leading slash but still resolves against the base
        /// address.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate ="IsUserEmailInUse",Method = "POST",
            BodyStyle =
        WebMessageBodyStyle.Wrapped)]
        bool IsUserEmailInUse(int p_userID, bool p_isExternal);

        [OperationContract]
        [WebGet(UriTemplate = "/Group/{id}")]
        UserGroup GetUserGroup(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/Group/users/{id}")]
        List<User> GetUsersByGroup(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/Group/")]
        List<UserGroup> GetAllUserGroups();

        [OperationContract]
        [WebGet(UriTemplate = "/Group/user/{userID}")]
        List<UserGroup> GetUserGroupsByUser(string userID);

        /// <summary>
        /// This path serves both GET (GetUserGroupsByUser) and this POST, and only the verb tells
        /// them apart. userID comes from the path and the list of group ids is the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/Group/user/{userID}", Method = "POST")]
        bool UpdateUsersUserGroup(string userID, List<int> userGroups);

        /// <summary>
        /// Unlike UpdateUsersUserGroup, userID is not in the template, so all three values come
        /// from the wrapped body: the user id, plus separate lists of group ids to insert and to
        /// remove.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GroupADSync/user", Method = "POST",
            BodyStyle =
        WebMessageBodyStyle.Wrapped)]
        bool UserGroupActiveDirectorySync(string userID, List<int> userGroupsInsert, List<int> userGroupsRemove);

        [OperationContract]
        [WebGet(UriTemplate = "/GroupType/")]
        List<UserGroupType> GetAllUserGroupTypes();

        [OperationContract]
        [WebGet(UriTemplate = "/Group/AppSection/{id}")]
        List<AppSection> GetAppSectionsByUserGroup(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/AppSection/User/{id}")]
        List<AppSection> GetAppSectionsByUserID(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/AppSection/User/DataEntry/{id}")]
        List<AppSection> GetDataEntryAppSectionsByUserID(string id);

        /// <summary>
        /// This takes no id and returns the data-entry sections for every user in one call, as
        /// AppSectionUserData rather than plain AppSection.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/AppSection/User/DataEntry/AppSectionsAllUsers/")]
        List<AppSectionUserData> GetDataEntryAppSectionsForAllUsers();

        [OperationContract]
        [WebInvoke(UriTemplate = "/Group/", Method = "POST")]
        UserGroup CreateUserGroup(UserGroup instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/Group/", Method = "PUT")]
        bool UpdateUserGroup(UserGroup instance);


        /// <summary>
        /// Group-to-section assignments are sent as one UserGroupAppSections body. The GET at
        /// /Group/AppSection/{id} reads them back for one group.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/Group/AppSection/", Method = "POST")]
        bool UpdateAppSectionsByUserGroup(UserGroupAppSections item);

        [OperationContract]
        [WebGet(UriTemplate = "/AppSection/{id}")]
        AppSection GetAppSection(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/AppSection/")]
        List<AppSection> GetAllAppSections();

        [OperationContract]
        [WebGet(UriTemplate = "/AppSection/Group/{id}")]
        List<UserGroup> GetUserGroupsByAppSection(string id);
        
        [OperationContract]
        [WebGet(UriTemplate = "/ReportGroups/UserGroup/{id}")]
        List<UserGroup> GetUserGroupsByReportGroup(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/ReportGroups/UserGroups/")]
        List<UserGroupReportGroupData> GetUserGroupsByReportGroups();


        [OperationContract]
        [WebGet(UriTemplate = "/GetAllUsersEquipment/")]
        List<User> GetAllUsersEquipment();

        /// <summary>
        /// Both equipment operations send a UserEquipmentData in a PUT body and return a bool.
        /// Removal is a PUT on its own route, not an HTTP DELETE.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateEquipmentToUser", Method = "PUT")]
        bool UpdateEquipmentToUser(UserEquipmentData instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "RemoveEquipmentFromUser", Method = "PUT")]
        bool RemoveEquipmentFromUser(UserEquipmentData instance);
    }
}
