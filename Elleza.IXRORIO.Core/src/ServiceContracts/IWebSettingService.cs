/*
 * Exposes web settings over WCF REST, with create, update and delete calls plus per-user RTV
 * screen, rotation, data-display default and layout-hierarchy routes. The write calls send a
 * single object or value as the whole request body. The per-user GET routes take no user id, so
 * the caller's identity is not part of their URI.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IWebSettingService
    {
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/settingTypes")]
        List<WebSettingType> GetAllSettingTypes();

        /// <summary>
        /// Bare body style means the posted JSON is the WebSetting itself, not wrapped in an
        /// element named after the parameter; a WebSetting is returned.
        /// </summary>
        [OperationContract]
        [WebInvoke(
        BodyStyle = WebMessageBodyStyle.Bare,
        ResponseFormat = WebMessageFormat.Json,
        UriTemplate = "createSetting",
        Method = "POST")]
        WebSetting CreateSetting(WebSetting instance);

        /// <summary>
        /// Update and delete both use the empty template, so they sit at the service base address
        /// and are told apart only by PUT versus DELETE.
        /// </summary>
        [OperationContract]
        [WebInvoke(
        BodyStyle = WebMessageBodyStyle.Bare,
        ResponseFormat = WebMessageFormat.Json,
        UriTemplate = "",
        Method = "PUT")]
        bool UpdateSetting(WebSetting instance);

        /// <summary>
        /// The template has no variable, so settingID is read from the request body, and a DELETE
        /// must carry the bare id as its body.
        /// </summary>
        [OperationContract]
        [WebInvoke(
        BodyStyle = WebMessageBodyStyle.Bare,
        ResponseFormat = WebMessageFormat.Json,
        UriTemplate = "",
        Method = "DELETE")]
        bool DeleteSetting(int settingID);

        [OperationContract]
        [WebGet(UriTemplate = "/GetCompanyScheduledCharts/")]
        List<WebSetting> GetCompanyScheduledCharts();

        [OperationContract]
        [WebGet(UriTemplate = "/GetUserScheduledCharts/{userID}")]
        List<WebSetting> GetUserScheduledCharts(string userID);

        [OperationContract]
        [WebGet(UriTemplate = "/GetSchedulesForSavedChart/{savedChartId}")]
        List<WebSetting> GetSchedulesForSavedChart(string savedChartId);

        /// <summary>
        /// This and the following parameterless GETs carry no user id, so their results cannot
        /// depend on anything the request passes as parameters.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllRtvWpfShortcutScreensForUser/")]
        List<WebSetting> GetAllRtvWpfShortcutScreensForUser();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllRtvWpfScreensForUser/")]
        List<WebSetting> GetAllRtvWpfScreensForUser();

        [OperationContract]
        [WebGet(UriTemplate = "/GetRtvWpfRotationSettingsForUser/")]
        List<RTVRotationSetting> GetRtvWpfRotationSettingsForUser();

        [OperationContract]
        [WebGet(UriTemplate = "/GetRTVGeneralSettingsForUser/")]
        GeneralRTVSettings GetRTVGeneralSettingsForUser();

        [OperationContract]
        [WebInvoke(
     BodyStyle = WebMessageBodyStyle.Bare,
     ResponseFormat = WebMessageFormat.Json,
     UriTemplate = "CreateDataDisplayDefaultForUser",
     Method = "POST")]
        WebSetting CreateDataDisplayDefaultForUser(WebSetting instance);

        [OperationContract]
        [WebGet(UriTemplate = "/GetDataDisplayDefaultForUser/")]
        WebSetting GetDataDisplayDefaultForUser();



        [OperationContract]
        [WebInvoke(
        BodyStyle = WebMessageBodyStyle.Bare,
        ResponseFormat = WebMessageFormat.Json,
        UriTemplate = "SetUserLayoutHierarchySelection",
        Method = "POST")]
        bool SetUserLayoutHierarchySelection(UserLayoutHierarchySelection p_userLayoutHierarchySelection);


        /// <summary>
        /// No body style or format is set, so the attribute defaults apply and identifiersToHide is
        /// read from the request body as one string.
        /// </summary>
        [OperationContract]
        [WebInvoke(
        UriTemplate = "SetUserLayoutHierarchyVisibility",
        Method = "POST")]
        bool SetUserLayoutHierarchyVisibility(string identifiersToHide);
    }
}
