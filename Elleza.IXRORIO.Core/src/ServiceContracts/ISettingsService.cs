/*
 * Declares the WCF REST contract for application settings, read by id or key and written singly or
 * in batches. The base address serves GET, POST and PUT, which are told apart only by verb.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface ISettingsService
    {
        #region AppSettings
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<AppSetting> GetAllSettings();

        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        AppSetting GetSetting(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        AppSetting CreateSetting(AppSetting instance);

        /// <summary>
        /// The two-segment /Key/{key} route cannot collide with the one-segment {id} template.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Key/{key}")]
        AppSetting GetSettingByKey(string key);

        /// <summary>
        /// A batch PUT of the whole list in one body, with one bool for the outcome.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateSettings(List<AppSetting> p_settings);

        /// <summary>
        /// Returns only the value as a string, unlike GetSettingByKey, which returns the whole
        /// AppSetting.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/value/{key}")]
        string GetSettingValueByKey(string key);
        #endregion
    }


}
