using Elleza.DCI.Protocol.Versions.v1_0_0_0;
using System.Linq;
using System.Security.Policy;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    #region from IXRORIO imports

    /// <summary>
    /// A System Information Request Message is sent from an external system (ERP/MES) or from DCI Web.
    /// It request information about a DCI machine such as its vendor or type of technologies (WebDi, PandaI, etc.) that it supports.
    /// </summary>
    public class SystemInfoRequest : v1_0_0_0.Message.SystemInfoRequest, IDCIMessageProperties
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
        /// Creats a new Protocol SystemInfoRequest already initialized with the required data like 'PackageType' and for the way its sent to a specific machine
        /// and which protocol version we can expect to use
        /// </summary>
        /// <param name="p_machineId">The id of the machine</param>
        /// <param name="p_machineName">The name of the machine</param>
        public SystemInfoRequest(int p_machineId, string p_machineName)
            : base(p_machineId, p_machineName)
        {
        }
    }
    #endregion
}
