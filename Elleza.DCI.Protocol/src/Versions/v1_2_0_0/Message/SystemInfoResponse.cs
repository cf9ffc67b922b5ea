using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    /// <summary>
    /// DCI machine > DCI host 
    /// DCI machine > DCI machine
    /// Sent by a DCI machine to inform others about its special features. It contains a reply to a SystemInfoRequest, and can also be triggered to send without being request by the Host. 
    /// Basic information about the machine is always reported.
    /// </summary>
    public class SystemInfoResponse : v1_1_0_0.Message.SystemInfoResponse
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="SystemInfoResponse"/> class.
        /// </summary>
        /// <param name="p_machineId">The machines unique id.</param>
        /// <param name="p_machineName">The machines name.</param>
        public SystemInfoResponse(int p_machineId, string p_machineName) : base(p_machineId, p_machineName)
        {

        }   
    }
}
