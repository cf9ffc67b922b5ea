using Elleza.DCI.Protocol.Versions.v1_0_0_0;
using System.Linq;
using System.Security.Policy;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    #region from IXRORIO imports

    /// <summary>
    /// provides messages from Protocol machines
    /// </summary>
    /// <remarks>
    /// Parameter is part of the Protocol foundation. It can be read and or written from a DCI Client or
    /// written by the Machine and read by a DCI Client. 
    ///
    /// For enumerated values (e.g. _variable_ `MachinePowerOn` may have states/values of `True` and `False`),
    /// use the Description element to provide a mapping for the end user. This is optional but most
    /// helpful in pieces of machinery that have  complex operations or may be unfamiliar to the machine
    /// operators.  For example, LowEmptyMsg might be an existing varable whose values are 
    /// True or False and might take a look up for users like us.
    /// </remarks>
    public class ParameterNotification : v1_0_0_0.Message.ParameterNotification, IDCIMessageProperties
    {
        #region AssociatedId

        /// <summary>
        /// The Id of the sender is taked here whenever a machine may receive messages from 
        /// different senders (e.g. different config clients).
        /// </summary>
        public string AssociatedId { get; set; }
        #endregion
        #region ClientId

        /// <summary>
        /// server sets ClientId from SenderId in client message / json file received
        /// </summary>
        public string ClientId { get; set; }
        #endregion

        /// <summary>
        /// Creats a new Protocol ParameterNotification already initialized with the required data like 'PackageType' and for the way its sent to a specific machine
        /// and which protocol version we can expect to use
        /// </summary>
        /// <param name="p_machineId">The id of the machine</param>
        /// <param name="p_machineName">The name of the machine</param>
        public ParameterNotification(int p_machineId, string p_machineName)
            : base(p_machineId, p_machineName)
        {
        }
    }
    #endregion
}
