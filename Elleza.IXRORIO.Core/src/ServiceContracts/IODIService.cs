/*
 * Declares the WCF web contract for ODI equipment card layouts. It lists equipment with their
 * layouts, the layouts, card mappings and layout positions, and it creates, updates and deletes
 * layouts together with their positions and assigns layouts to equipment.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts {

    [ServiceContract]
    public interface IODIService {

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentWithCardLayouts")]
        List<Equipment_ODIEquipmentCardLayout> GetAllEquipmentWithCardLayouts();

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateEquipmentODICardLayouts", Method = "PUT")]
        void UpdateEquipmentODICardLayouts(EquipmentODICardLayout p_equipmentLayout);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllODIEquipmentLayouts")]
        List<ODIEquipmentCardLayout> GetAllODIEquipmentLayouts();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllODIEquipmentCardMappings")]
        List<ODIEquipmentCardMapping> GetAllODIEquipmentCardMappings();

        /// <summary>
        /// The card id is read from the path segment as a string, whereas DeleteEquipmentCardLayout
        /// takes its id as an int in the request body.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetODIEquipmentCardPositionsByCardId/{p_cardId}")]
        List<ODIEquipmentCardLayoutPosition> GetODIEquipmentCardPositionsByCardId(string p_cardId);

        /// <summary>
        /// The route name differs from the method name, so clients must call
        /// /GetODIEquipmentCardPositions to reach this operation.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetODIEquipmentCardPositions")]
        List<ODIEquipmentCardLayoutPosition> GetAllODIEquipmentCardPositions();

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/CreateEquipmentCardLayout")]
        int CreateEquipmentCardLayout(ODIEquipmentCardLayoutWithPositions p_layout);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/UpdateEquipmentCardLayout")]
        void UpdateEquipmentCardLayout(ODIEquipmentCardLayoutWithPositions p_layout);

        /// <summary>
        /// Uses PUT with the id sent as a bare body value, not a DELETE verb or a path variable.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/DeleteEquipmentCardLayout")]
        void DeleteEquipmentCardLayout(int p_cardId);
    }
}
