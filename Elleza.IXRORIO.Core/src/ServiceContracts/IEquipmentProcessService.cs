/*
 * Declares the HTTP operations for equipment processes: list all, a separate Dx list, list by
 * equipment id, fetch one by id, create with POST and update with PUT. Equipment and process ids
 * arrive from the path as strings.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IEquipmentProcessService
    {
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<EquipmentProcess> GetAllEquipmentProcesses();

        /// <summary>
        /// This literal path takes precedence over the {id} template, so it is not read as a
        /// process id.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetDxAllEquipmentProcesses/")]
        List<EquipmentProcess> GetDxAllEquipmentProcesses();

        /// <summary>
        /// The p_sEquipmentId segment selects the equipment, and the result holds that equipment's
        /// processes.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentProcessesByEquipmentId/{p_sEquipmentId}")]
        List<EquipmentProcess> GetAllEquipmentProcessesByEquipmentId(string p_sEquipmentId);

        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        EquipmentProcess GetEquipmentProcess(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        EquipmentProcess CreateEquipmentProcess(EquipmentProcess instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateEquipmentProcess(EquipmentProcess instance);
    }
}
