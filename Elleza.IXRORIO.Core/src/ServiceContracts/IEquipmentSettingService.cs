/*
 * Declares the WCF REST contract for reading and saving equipment settings. Reads can cover all
 * settings, the settings of one equipment, one setting by its own id, or a setting name either
 * alone or paired with an equipment id. Writes insert or update one setting, or apply a batch of
 * data-entry settings.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IEquipmentSettingService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/GetEquipmentSetting")]
        List<EquipmentSetting> GetEquipmentSetting();

        /// <summary>
        /// This id is an equipment id, so the result is a list. GetEquipmentSettingById below takes
        /// a setting id and returns a single record.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetEquipmentSettingByEquipmentId/{Id}")]
        List<EquipmentSetting> GetEquipmentSettingByEquipmentId(string Id);

        [OperationContract]
        [WebGet(UriTemplate = "/GetEquipmentSettingById/{Id}")]
        EquipmentSetting GetEquipmentSettingById(string Id);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentSettings/")]
        List<EquipmentSetting> GetAllEquipmentSettings();

        /// <summary>
        /// Insert and Update use separate literal paths, so the verb is not the only thing that
        /// tells them apart.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "Insert", Method = "POST")]
        EquipmentSetting Insert(EquipmentSetting instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "Update", Method = "PUT")]
        bool Update(EquipmentSetting instance);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllODIEquipmentSettings/")]
        List<EquipmentSetting> GetAllODIEquipmentSettings();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllMetricEquipmentSettings/")]
        List<EquipmentSetting> GetAllMetricEquipmentSettings();

        [OperationContract]
        [WebGet(UriTemplate = "/GetEquipmentSettingsBySettingName/{equipmentSettingName}")]
        List<EquipmentSetting> GetEquipmentSettingsBySettingName(string equipmentSettingName);


        /// <summary>
        /// Both segments bind by name, as in
        /// /GetEquipmentSettingByEquipmentAndSettingName/7/{name}, and the result is a single
        /// setting.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetEquipmentSettingByEquipmentAndSettingName/{equipmentId}/{equipmentSettingName}")]
        EquipmentSetting GetEquipmentSettingByEquipmentAndSettingName(string equipmentId, string equipmentSettingName);

        /// <summary>
        /// This update uses POST with a list body, unlike Update above, which uses PUT with one
        /// setting.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateODIEquipmentSettings", Method = "POST")]
        bool UpdateODIEquipmentSettings(List<DataEntrySettingsData> instance);

    }
}
