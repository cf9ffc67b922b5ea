/*
 * Declares the web-HTTP routes for communication definitions, their settings and per-equipment
 * communication records, plus helpers for script migration and for listing data listeners. Lookups
 * that take input use PUT or POST, which puts that input in the body. Parameterless lists use GET.
 * Routes with two or three inputs use the Wrapped style, so each parameter is a named member of
 * the body. Single-parameter routes send their value bare. No response format is set, so every
 * response uses the attribute default.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface ICommunicationService
    {        
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllCommunication/")]
        List<Communication> GetAllCommunication();

        /// <summary>
        /// The list of setting names is the whole Bare PUT body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetCommunicationSettingsByNames", Method = "PUT")]
        List<CommunicationSetting> GetCommunicationSettingsByNames(List<string> settingNames);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetCommunicationSettingsByRoleType", Method = "PUT", BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<CommunicationSetting> GetCommunicationSettingsByRoleType( string role, string type  );

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentCommunication/")]
        List<EquipmentCommunication> GetAllEquipmentCommunication();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentCommunicationSettings/")]
        List<EquipmentCommunicationSetting> GetAllEquipmentCommunicationSettings();

        /// <summary>
        /// Wrapped style, so role, type and equipmentId must each appear as a named member of the
        /// request body. The list result is wrapped too.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetEquipmentCommunication", Method = "PUT", BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<EquipmentCommunication> GetEquipmentCommunication( string role, string type, int equipmentId );

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetEquipmentCommunicationSettings", Method = "PUT")]
        List<EquipmentCommunicationSetting> GetEquipmentCommunicationSettings(EquipmentCommunication instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateEquipmentCommunicationSetting", Method = "PUT")]
        bool UpdateEquipmentCommunicationSetting(EquipmentCommunicationSetting setting);

        [OperationContract]
        [WebInvoke(UriTemplate = "/CreateEquipmentCommunication", Method = "POST")]
        EquipmentCommunication CreateEquipmentCommunication(EquipmentCommunication instance);

        /// <summary>
        /// Although this uses HTTP DELETE, the EquipmentCommunication is read from the request body
        /// rather than from the URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/DeleteEquipmentCommunication", Method = "DELETE")]
        void DeleteEquipmentCommunication(EquipmentCommunication instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateEquipmentCommunication", Method = "PUT")]
        bool UpdateEquipmentCommunication(EquipmentCommunication instance);

        /// <summary>
        /// Takes the same body as UpdateEquipmentCommunication but returns an int instead of a
        /// bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/ValidateEquipmentCommunication", Method = "PUT")]
        int ValidateEquipmentCommunication(EquipmentCommunication instance);

        /// <summary>
        /// Both equipment ids travel as named members of the wrapped body, and the bool result is
        /// wrapped as well.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/CopyEquipmentCommunications", Method = "PUT", BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool CopyEquipmentCommunications(int fromEquipmentId, int toEquipmentId);

        /// <summary>
        /// The int parameter is the bare POST body, and GetEquipNamesForScripts below takes its int
        /// the same way.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetEquipCommSettingsForScriptMigration", Method = "POST")]
        List<EquipmentCommunicationSetting> GetEquipCommSettingsForScriptMigration(int p_serviceID);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetEquipNamesForScripts", Method = "POST")]
        List<EquipCommSettingValue> GetEquipNamesForScripts(int p_commType);

        /// <summary>
        /// A GET with no inputs that returns listener names as plain strings.
        /// </summary>
        [OperationContract]
        [WebGet( UriTemplate = "/GetDataListeners/")]
        List<string> GetDataListeners();
    }    
}
