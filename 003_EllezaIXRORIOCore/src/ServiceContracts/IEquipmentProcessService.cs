using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Contract for equipment processes. Literal routes must differ from the {id} route on the same
    /// base address.
    /// </summary>
    [ServiceContract]
    public interface IEquipmentProcessService
    {
        [WebGet(UriTemplate = "")]
        List<EquipmentProcess> GetAllEquipmentProcesses();

        [WebGet(UriTemplate = "/GetDxAllEquipmentProcesses/")]
        List<EquipmentProcess> GetDxAllEquipmentProcesses();

        /// <summary>
        /// The equipment id arrives as a route string, and parsing it is left to the
        /// implementation.
        /// </summary>
        [WebGet(UriTemplate = "/GetAllEquipmentProcessesByEquipmentId/{p_sEquipmentId}")]
        List<EquipmentProcess> GetAllEquipmentProcessesByEquipmentId(string p_sEquipmentId);

        [WebGet(UriTemplate = "{id}")]
        EquipmentProcess GetEquipmentProcess(string id);

        [WebInvoke(UriTemplate = "", Method = "POST")]
        EquipmentProcess CreateEquipmentProcess(EquipmentProcess instance);

        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateEquipmentProcess(EquipmentProcess instance);
    }
}
