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
        [WebGet(UriTemplate = "")]
        List<User> GetAllUsers();

        [WebGet(UriTemplate = "/DXUsers/")]
        List<User> GetAllDXUsers();

        [WebGet(UriTemplate = "/DXUserUserGroups/")]
        List<User_UserGroup> GetAllDXUserUserGroups();

        [WebGet(UriTemplate = "/UserEquipment/")]
        List<User_Equipment> GetUser_Equipment();

        /// <summary>
        /// Literal single-segment templates in this contract take precedence over "{id}", so ids
        /// equal to those names cannot be fetched here.
        /// </summary>
        [WebGet(UriTemplate = "{id}")]
        User GetUser(string id);

        [WebGet(UriTemplate = "/APIUser/")]
        User GetAPIUser();
        
        /// <summary>
        /// Only p_userId binds from the URI; p_numberPasswords is the bare body, so it must be sent
        /// as a lone number.
        /// </summary>
        [WebInvoke(UriTemplate = "/LatestPasswords/{p_userId}", Method = "POST")]
        List<string> GetLatestPasswords(string p_userId, int  p_numberPasswords);

        [WebInvoke(UriTemplate = "", Method = "POST")]
        User CreateUser(User instance);
        
        /// <summary>
        /// With no UriTemplate, WCF uses the method name as the path, so the URL is
        /// ".../UpdateUser".
        /// </summary>
        [WebInvoke(Method = "PUT")]
        bool UpdateUser(User instance);

        /// <summary>
        /// Wrapped style lets the user, group list and two flags share one body; keys must match
        /// the parameter names.
        /// </summary>
        [WebInvoke(Method = "POST",
            BodyStyle =
            WebMessageBodyStyle.Wrapped)]
        bool UpdateUserAndDeleteMessagingTemplateAliases(User user, List<int> p_userGroupIds,
            bool p_deleteCompanyEmailAlias, bool p_deleteExternalEmailAlias);

        /// <summary>
        /// Routed by method name as ".../ChangePassword"; POST keeps the password out of the URL.
        /// </summary>
        [WebInvoke(Method = "POST")]
        bool ChangePassword(User instance);

        /// <summary>
        /// Routed by method name as ".../ResetPassword".
        /// </summary>
        [WebInvoke(Method = "POST")]
        bool ResetPassword(User p_instance);

        [WebGet(UriTemplate = "/UserGroup/users/")]
        List<UserGroupUserData> GetAllUserGroupUsers();

        [WebGet(UriTemplate = "/type/{id}")]
        UserType GetUserType(string id);

        [WebGet(UriTemplate = "/types/users/{id}")]
        List<User> GetUsersByType(string id);

        /// <summary>
        /// Wrapped is required for two body parameters; p_userID is a number here while other user
        /// ids are strings.
        /// </summary>
        [WebInvoke(UriTemplate ="IsUserEmailInUse",Method = "POST",
            BodyStyle =
        WebMessageBodyStyle.Wrapped)]
        bool IsUserEmailInUse(int p_userID, bool p_isExternal);

        [WebGet(UriTemplate = "/Group/{id}")]
        UserGroup GetUserGroup(string id);

        [WebGet(UriTemplate = "/Group/users/{id}")]
        List<User> GetUsersByGroup(string id);

        [WebGet(UriTemplate = "/Group/")]
        List<UserGroup> GetAllUserGroups();

        [WebGet(UriTemplate = "/Group/user/{userID}")]
        List<UserGroup> GetUserGroupsByUser(string userID);

        /// <summary>
        /// The user id comes from the path and the bare body is the full group id list.
        /// </summary>
        [WebInvoke(UriTemplate = "/Group/user/{userID}", Method = "POST")]
        bool UpdateUsersUserGroup(string userID, List<int> userGroups);

        /// <summary>
        /// Wrapped body carries the user id and both lists as named JSON members.
        /// </summary>
        [WebInvoke(UriTemplate = "/GroupADSync/user", Method = "POST",
            BodyStyle =
        WebMessageBodyStyle.Wrapped)]
        bool UserGroupActiveDirectorySync(string userID, List<int> userGroupsInsert, List<int> userGroupsRemove);

        [WebGet(UriTemplate = "/GroupType/")]
        List<UserGroupType> GetAllUserGroupTypes();

        [WebGet(UriTemplate = "/Group/AppSection/{id}")]
        List<AppSection> GetAppSectionsByUserGroup(string id);

        [WebGet(UriTemplate = "/AppSection/User/{id}")]
        List<AppSection> GetAppSectionsByUserID(string id);

        [WebGet(UriTemplate = "/AppSection/User/DataEntry/{id}")]
        List<AppSection> GetDataEntryAppSectionsByUserID(string id);

        /// <summary>
        /// This literal path is more specific than "/AppSection/User/DataEntry/{id}" and is matched
        /// first.
        /// </summary>
        [WebGet(UriTemplate = "/AppSection/User/DataEntry/AppSectionsAllUsers/")]
        List<AppSectionUserData> GetDataEntryAppSectionsForAllUsers();

        [WebInvoke(UriTemplate = "/Group/", Method = "POST")]
        UserGroup CreateUserGroup(UserGroup instance);

        [WebInvoke(UriTemplate = "/Group/", Method = "PUT")]
        bool UpdateUserGroup(UserGroup instance);


        [WebInvoke(UriTemplate = "/Group/AppSection/", Method = "POST")]
        bool UpdateAppSectionsByUserGroup(UserGroupAppSections item);

        [WebGet(UriTemplate = "/AppSection/{id}")]
        AppSection GetAppSection(string id);

        [WebGet(UriTemplate = "/AppSection/")]
        List<AppSection> GetAllAppSections();

        [WebGet(UriTemplate = "/AppSection/Group/{id}")]
        List<UserGroup> GetUserGroupsByAppSection(string id);
        
        [WebGet(UriTemplate = "/ReportGroups/UserGroup/{id}")]
        List<UserGroup> GetUserGroupsByReportGroup(string id);

        [WebGet(UriTemplate = "/ReportGroups/UserGroups/")]
        List<UserGroupReportGroupData> GetUserGroupsByReportGroups();


        [WebGet(UriTemplate = "/GetAllUsersEquipment/")]
        List<User> GetAllUsersEquipment();

        /// <summary>
        /// Equipment assignment changes use PUT with a UserEquipmentData body and report success as
        /// a bool.
        /// </summary>
        [WebInvoke(UriTemplate = "UpdateEquipmentToUser", Method = "PUT")]
        bool UpdateEquipmentToUser(UserEquipmentData instance);

        [WebInvoke(UriTemplate = "RemoveEquipmentFromUser", Method = "PUT")]
        bool RemoveEquipmentFromUser(UserEquipmentData instance);
    }
}
