/*
 * Declares the HTTP operations for custom variable types and custom variables, including two
 * read-only feeds that the method names mark for synchronisation. Lookups by type or id take the
 * key from the URI path as a string. Writes send the whole variable in the request body.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface ICustomVariableService
    {
        #region ICustomVariableType

        [OperationContract]
        [WebGet(UriTemplate = "/GetCustomVariableType/{id}")]
        CustomVariableType GetCustomVariableType(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllCustomVariableType")]
        List<CustomVariableType> GetAllCustomVariableType();
        #endregion

        #region ICustomVariable

        /// <summary>
        /// The id here selects a variable type rather than a variable, so the result is a list of
        /// variables of that type.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllCustomVariableByType/{id}")]
        List<CustomVariable> GetAllCustomVariableByType(string id);

        [OperationContract]
        [WebGet(UriTemplate = "/GetCustomVariables/")]
        List<CustomVariable> GetCustomVariables();

        [OperationContract]
        [WebInvoke(UriTemplate = "CreateCustomVariable", Method = "POST")]
        CustomVariable CreateCustomVariable(CustomVariable instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateCustomVariable", Method = "PUT")]
        bool UpdateCustomVariable(CustomVariable instance);

        /// <summary>
        /// Deletion is a PUT that carries the full variable in the body instead of an id in the
        /// URI, so the caller must already hold the entity.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "DeleteCustomVariable", Method = "PUT")]
        bool DeleteCustomVariable(CustomVariable instance);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllCustomVariablesForSync/")]
        List<CustomVariable> GetAllCustomVariablesForSync();

        /// <summary>
        /// Returns CustomVariableCurrent records, a different type from the CustomVariable
        /// definitions returned by the operation above.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllCustomVariableCurrentForSync/")]
        List<CustomVariableCurrent> GetAllCustomVariableCurrentForSync();
        #endregion
        
    }
}
