using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    /// <summary>
    /// DCI machine > DCI host
    /// To request a certain StatusResponse Poll Rate 
    /// (once after init, always when requesting a StatusResponse). 
    /// Sent by a DCI machine to the listening Host to request a certain status poll rate. Default is once every 1000ms. 
    /// When a new status poll rate is requested, the getter msg 
    /// <see cref="Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.StatusRequestPollRate"/> 
    /// shall be used to get the polling rate that the master has accepted.
    /// </summary>
    public class StatusResponsePollRate : v1_1_0_0.Message.StatusResponsePollRate
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="StatusResponsePollRate"/> class.
        /// </summary>
        /// <param name="p_iMachineId">The machines unique id.</param>
        /// <param name="p_sMachineName">The machines name.</param>
        public StatusResponsePollRate(int p_iMachineId, string p_sMachineName) : base(p_iMachineId, p_sMachineName)
        {
        }
    }
}
