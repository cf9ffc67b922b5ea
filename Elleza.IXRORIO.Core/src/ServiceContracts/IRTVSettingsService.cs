/*
 * Declares the WCF REST contract for settings looked up by id, user, user group or name, plus
 * setting creation, update and deletion. Several operations share the empty base template and are
 * told apart only by HTTP method. Operations marked Wrapped accept several body parameters, each
 * sent as a member named after its parameter inside one wrapper object, with path variables bound
 * separately.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IRTVSettingsService
    {
        #region Settings
        /// <summary>
        /// Only this GET and GetSettingByID fix JSON output and a bare body on the attribute
        /// itself.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        List<Setting> GetAllSettings();

        [OperationContract]
        [WebGet(UriTemplate = "{id}", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Setting GetSettingByID(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/user/{userID}/{settingName}")]
        List<Setting> GetAllSettingsByUserID(string userID, string settingName);

        /// <summary>
        /// Has one segment after user/, so it does not collide with the two-segment
        /// /user/{userID}/{settingName} route.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/user/{userID}")]
        Stream GetStreamAllSettingsForUser(string userID);

        [OperationContract]
        [WebGet(UriTemplate = "/userGroup/{userGroupID}/{settingName}")]
        List<Setting> GetAllSettingsByUserGroupID(string userGroupID, string settingName);


        /// <summary>
        /// settingName comes from the path, while userID and forUserGroups are members of the
        /// wrapped POST body; userID is nullable, so it can be left out.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/name/{settingName}", BodyStyle = WebMessageBodyStyle.Wrapped, Method = "POST")]
        Stream GetStreamSettingByName(string settingName, int? userID, bool forUserGroups);

        /// <summary>
        /// The wrapped body carries settingsLastUpdate as a dictionary from int keys to byte arrays
        /// next to the path-bound settingName.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/modified/{settingName}", BodyStyle = WebMessageBodyStyle.Wrapped, Method = "POST")]
        Stream GetStreamModifiedSettings(string settingName, Dictionary<int, byte[]> settingsLastUpdate);


        [OperationContract]
        [WebInvoke(UriTemplate = "createSetting", Method = "POST")]
        Setting CreateSetting(Setting instance);

        /// <summary>
        /// A wrapped body holding both settings and sendMessage, so the list cannot be sent bare.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "createSettings", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<Setting> CreateSettings(List<Setting> settings, bool sendMessage = false);


        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateSetting(Setting instance);


        /// <summary>
        /// DELETE on the base address, with settingID as the request body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "DELETE")]
        bool DeleteSetting(int settingID);


        [OperationContract]
        [WebGet(UriTemplate = "/userGroups/{settingName}")]
        List<DataItem> GetUserGroupsAndSettings(string settingName);

        /// <summary>
        /// Callers must send the custom HTTP method IsSettingOnSchedule to the base address, with
        /// settingID in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "IsSettingOnSchedule")]
        bool IsSettingOnSchedule(int settingID);

        [OperationContract]
        [WebGet(UriTemplate = "/settingTypes")]
        List<SettingType> GetAllSettingTypes();
        #endregion
    }
}
