/*
 * Declares the WCF REST contract for expressions and expression groups. It covers reading,
 * creating and updating them, their history, assigning them to equipment, copying them between
 * equipment, and fetching per-equipment command configuration. Operations that need a list or a
 * scalar input use PUT or POST, because WebGet can only bind values from the URI template.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract()]
    public interface IExpressionService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllExpressions/")]
        List<Expression> GetAllExpressions();

        /// <summary>
        /// There is no template variable, so the int alias id is read from the PUT body, for
        /// example a body of 42.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetExpNameByAliasID", Method = "PUT")]
        string GetExpNameByAliasID(int p_aliasID);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllExpressionGroups/")]
        List<ExpressionGroup> GetAllExpressionGroups();

        [OperationContract]
        [WebGet(UriTemplate = "/GetTenantExpressionCount/")]
        int GetTenantExpressionCount();

        /// <summary>
        /// This operation and GetEquipmentConfigurationStream take the same list of equipment ids.
        /// This one returns serialized objects, while the stream variant writes raw bytes chosen by
        /// the implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetEquipmentConfiguration/", Method = "PUT")]
        List<EquipmentCommandConfiguration> GetEquipmentConfiguration(List<int> p_equipmentIDs);

        [OperationContract]
        [WebInvoke(UriTemplate = "/GetEquipmentConfigurationStream/", Method = "PUT")]
        System.IO.Stream GetEquipmentConfigurationStream(List<int> p_equipmentIDs);

        [OperationContract]
        [WebInvoke(UriTemplate = "/CreateExpressionGroup/", Method = "POST")]
        ExpressionGroup CreateExpressionGroup(ExpressionGroup p_instance);

        /// <summary>
        /// The group id is a string sent as the PUT body, not as a path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/GetAllExpressionsWithAssignedExpressionGroup/", Method = "PUT")]
        List<Expression> GetAllExpressionsWithAssignedExpressionGroup(string p_ExpressionGroupID);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateExpressionGroup/", Method = "PUT")]
        bool UpdateExpressionGroup(ExpressionGroup p_eg);

        [OperationContract]
        [WebInvoke(UriTemplate = "/CreateExpression/", Method = "POST")]
        Expression CreateExpression(Expression p_instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateExpression/", Method = "PUT")]
        bool UpdateExpression(Expression p_instance);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllEquipmentExpression/")]
        List<EquipmentExpression> GetAllEquipmentExpression();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAvailableEquipmentExpression/")]
        List<EquipmentExpression> GetAvailableEquipmentExpression();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllExpressionHist/")]
        List<Expression_hist> GetAllExpressionHist();

        /// <summary>
        /// Assign and unassign take the same list shape. Which of the two is called decides the
        /// direction.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/AssignEquipmentExpressions/", Method = "PUT")]
        bool AssignEquipmentExpressions(List<EquipmentExpression> p_equipmentExpressions);

        [OperationContract]
        [WebInvoke(UriTemplate = "/UnassignEquipmentExpressions/", Method = "PUT")]
        bool UnassignEquipmentExpressions(List<EquipmentExpression> p_equipmentExpressions);

        /// <summary>
        /// Wrapped means the request body must name both ints, as in
        /// {"fromEquipmentId":3,"toEquipmentId":7} in JSON. The bool result is wrapped too, under
        /// CopyEquipmentExpressionsResult.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/CopyEquipmentExpressions", Method = "PUT", BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool CopyEquipmentExpressions(int fromEquipmentId, int toEquipmentId);

        [OperationContract]
        [WebGet(UriTemplate = "/HasDxServiceMigrated/{p_dxServiceId}")]
        bool HasDxServiceMigrated(string p_dxServiceId);

        /// <summary>
        /// Wrapped is required because two body parameters cannot be sent bare. The body names
        /// p_dxService and p_ecd, and the operation returns nothing.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/InsertDataFromFile/", Method = "PUT", BodyStyle = WebMessageBodyStyle.Wrapped)]
        void InsertDataFromFile(int p_dxService, List<ExpressionCommunicationData> p_ecd);
    }
}
