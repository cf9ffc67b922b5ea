using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Contract for custom commands, their assignments and notes. Methods carry only WebGet or
    /// WebInvoke without OperationContract, so they are exposed only where the endpoint uses the
    /// Web HTTP behavior.
    /// </summary>
    [ServiceContract]
    public interface ICustomCommandService
    {
        #region CustomCommand
        [WebGet(UriTemplate = "/GetAllCustomCommands/")]
        List<CustomCommand> GetAllCustomCommands();

        [WebGet(UriTemplate = "/GetCustomCommand/{id}")]
        CustomCommand GetCustomCommand(string id);

        /// <summary>
        /// Create uses POST and returns the stored record, so callers can pick up values the
        /// service sets.
        /// </summary>
        [WebInvoke(UriTemplate = "CreateCustomCommand", Method = "POST")]
        CustomCommand CreateCustomCommand(CustomCommand instance);

        [WebInvoke(UriTemplate = "UpdateCustomCommand", Method = "PUT")]
        bool UpdateCustomCommand(CustomCommand instance);
        #endregion

        #region CustomCommandAssignment

        [WebGet(UriTemplate = "/GetAllCustomCommandAssignments/")]
        List<CustomCommandAssignment> GetAllCustomCommandAssignments();

        [WebGet(UriTemplate = "/GetAllCustomCommandAssignmentsByCustomCommandId/{Id}")]
        List<CustomCommandAssignment> GetAllCustomCommandAssignmentsByCustomCommandId(string Id);


        /// <summary>
        /// Although named Create, this uses PUT with a list body and reports one bool for the whole
        /// batch.
        /// </summary>
        [WebInvoke(UriTemplate = "CreateCustomCommandAssignments", Method = "PUT")]
        bool CreateCustomCommandAssignments(List<CustomCommandAssignment> instances);
        #endregion

        #region CustomCommandNotes

        /// <summary>
        /// The route segment is passed as a string, so parsing the service id is left to the
        /// implementation.
        /// </summary>
        [WebGet(UriTemplate = "/GetAllCurrentCustomCommandNotes/{dxServiceId}")]
        List<CustomCommandNotes> GetAllCurrentCustomCommandNotes(string dxServiceId);
        #endregion

    }
}
