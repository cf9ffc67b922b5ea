/*
 * Defines the WCF REST routes for work orders, their templates and their operation events. Orders
 * and templates are created with POST and updated with PUT on shared URIs. Lookups take
 * identifiers from URI path segments as strings. Event routes update with PUT and remove with
 * POST, using lists in the body. An overloaded lookup is given two operation names so WCF can host
 * both.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract()]
    public interface IWorkOrderService
    {
        #region Work Orders

        /// <summary>
        /// The empty template puts this GET at the service base address, the same URI that
        /// CreateWorkOrder answers for POST.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<WorkOrder> GetAllWorkOrders();



        [OperationContract]
        [WebGet(UriTemplate = "/GetAllWorkOrderByWorkOrderNumber/")]
        List<WorkOrder> GetAllWorkOrderByWorkOrderNumber();

        [OperationContract]
        [WebGet(UriTemplate = "/WorkOrdersForSync/{dxServiceId}")]
        List<WorkOrder> GetWorkOrdersForSync(string dxServiceId);

        [OperationContract]
        [WebGet(UriTemplate = "/GetWorkOrdersProjectedFinishForSync/{dxServiceId}")]
        List<WorkOrderProjectedFinishData> GetWorkOrdersProjectedFinishForSync(string dxServiceId);

        [OperationContract]
        [WebGet(UriTemplate = "/WorkOrderToValidate/{workOrderNumber}")]
        WorkOrder GetWorkOrderToValidate(string workOrderNumber);

        /// <summary>
        /// WCF rejects two operations with the same name, so each overload carries its own Name.
        /// Their templates also differ by the extra equipmentName segment.
        /// </summary>
        [OperationContract(Name = "GetWorkOrderOperationToValidateBC")]
        [WebGet(UriTemplate = "/WorkOrderOperationToValidate/{workOrderNumber}/{workOrderOperation}")]
        WorkOrderOperation GetWorkOrderOperationToValidate(string workOrderNumber, string workOrderOperation);

        [OperationContract(Name = "GetWorkOrderOperationToValidateToUse")]
        [WebGet(UriTemplate = "/WorkOrderOperationToValidate/{workOrderNumber}/{workOrderOperation}/{equipmentName}")]
        WorkOrderOperation GetWorkOrderOperationToValidate(string workOrderNumber, string workOrderOperation, string equipmentName);

       

        #endregion 

        #region Work Order Templates
        [OperationContract]
        [WebGet(UriTemplate = "/WorkOrderTemplates/")]
        List<WorkOrderTemplate> GetAllWorkOrderTemplates();

        /// <summary>
        /// The ids travel in the PUT body, since a list cannot be bound from a URI path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/WorkOrderOperations/", Method = "PUT")]
        List<WorkOrderOperation> GetWorkOrderOperations(List<int> workOrderIds);
        
        
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        WorkOrder CreateWorkOrder(WorkOrder instance);

        /// <summary>
        /// No UriTemplate is set, so WCF uses the operation name as the route, and renaming the
        /// method moves its URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT")]
        WorkOrder UpdateWorkOrder(WorkOrder instance);


        /// <summary>
        /// Same URI as UpdateWorkOrderTemplate; POST creates and PUT updates.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/WorkOrderTemplate/", Method = "POST")]
        WorkOrderTemplate CreateWorkOrderTemplate(WorkOrderTemplate instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/WorkOrderTemplate/", Method = "PUT")]
        WorkOrderTemplate UpdateWorkOrderTemplate(WorkOrderTemplate instance);

        #endregion


        #region Operation Events

        /// <summary>
        /// Events come back as a Stream that the implementation writes directly, not as an object
        /// that WCF serializes.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/WorkOrderOperationEventsByFilter/", Method = "POST")]
        Stream GetWorkOrderOperationEventsByFilter(DataModifyFilter filter);


        [OperationContract]
        [WebInvoke(UriTemplate = "/WorkOrderOperationEventConfirmed/", Method = "PUT")]
        bool UpdateWorkOrderOperationEventConfirmed(WorkOrderOperationEvent instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/WorkOrderOperationEventStatus/", Method = "PUT")]
        bool UpdateWorkOrderOperationEventStatus(List<WorkOrderOperationEvent> instance);

        /// <summary>
        /// Removal goes through POST with the ids in the body, and the bool result is the only
        /// outcome reported.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/WorkOrderOperationEventsConfirmed/", Method = "POST")]
        bool RemoveWorkOrderOperationEventsConfirmed(List<string> ids);

        [OperationContract]
        [WebInvoke(UriTemplate = "/WorkOrderOperationEventsStatus/", Method = "POST")]
        bool RemoveWorkOrderOperationEventsStatus(List<string> ids);

        #endregion
    }
}
