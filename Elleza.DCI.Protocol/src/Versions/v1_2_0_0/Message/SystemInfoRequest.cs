using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    /// <summary>
    /// DCI Host > DCI machine
    /// To request a DCI machine, send a SystemInfoResponse
    /// Sent by a host to a specific DCI machine to request a single or all user definable SystemInfo objects. 
    /// This message is also used by a machine when sending SystemInfoRequest(s) to other machines.
    /// </summary>
    public class SystemInfoRequest : v1_1_0_0.Message.SystemInfoRequest
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="SystemInfoRequest"/> class.
        /// </summary>
        /// <param name="p_machineId">The machines unique id.</param>
        /// <param name="p_machineName">The machines name.</param>
        public SystemInfoRequest(int p_machineId, string p_machineName) : base(p_machineId, p_machineName)
        {
        }
    }
}
