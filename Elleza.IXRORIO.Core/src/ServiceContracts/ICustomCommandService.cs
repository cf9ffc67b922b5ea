/*
 * Declares the web-reachable operations for custom commands, their assignments and their notes as
 * a WCF service contract that a hosting endpoint exposes over HTTP. Reads use GET and take any
 * identifier from the URI path. Creates use POST and updates use PUT, with the entity sent in the
 * request body.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Contract for custom commands, their assignments and notes.
    /// </summary>
    [ServiceContract]
    public interface ICustomCommandService
    {
        #region CustomCommand
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllCustomCommands/")]
        List<CustomCommand> GetAllCustomCommands();

        /// <summary>
        /// The {id} path segment binds by name to the id parameter and always arrives as a string,
        /// so the implementing class must convert it to any numeric key.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetCustomCommand/{id}")]
        CustomCommand GetCustomCommand(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "CreateCustomCommand", Method = "POST")]
        CustomCommand CreateCustomCommand(CustomCommand instance);

        /// <summary>
        /// Returns only a flag, so the caller does not get the stored entity back after an update.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateCustomCommand", Method = "PUT")]
        bool UpdateCustomCommand(CustomCommand instance);
        #endregion

        #region CustomCommandAssignment

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllCustomCommandAssignments/")]
        List<CustomCommandAssignment> GetAllCustomCommandAssignments();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllCustomCommandAssignmentsByCustomCommandId/{Id}")]
        List<CustomCommandAssignment> GetAllCustomCommandAssignmentsByCustomCommandId(string Id);


        /// <summary>
        /// The whole list travels in one PUT body, so a caller sends every assignment in a single
        /// request and gets one flag for the lot.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "CreateCustomCommandAssignments", Method = "PUT")]
        bool CreateCustomCommandAssignments(List<CustomCommandAssignment> instances);
        #endregion

        #region CustomCommandNotes

        /// <summary>
        /// The dxServiceId path segment selects which service's current notes are returned.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllCurrentCustomCommandNotes/{dxServiceId}")]
        List<CustomCommandNotes> GetAllCurrentCustomCommandNotes(string dxServiceId);
        #endregion

    }
}
