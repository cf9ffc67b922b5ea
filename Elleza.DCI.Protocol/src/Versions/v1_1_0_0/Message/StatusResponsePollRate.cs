namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// REQUIRED. It holds variables, which states on the status of the machine. They should be defined in the 
    /// machine XML as StatusResponse/PollRate/Variable/Id and called with  StatusResponse/Data builds. Status 
    /// response builds are called by DCICore based on the poll rate settings and build defined in PCSe or DCI web.
    /// </summary>
    public class StatusResponsePollRate : v1_0_0_0.Message.StatusResponsePollRate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusResponsePollRate"/> class.
        /// </summary>
        /// <param name="p_iMachineId">The std machine identifier.</param>
        public StatusResponsePollRate(int p_iMachineId, string p_sMachineName)
            : base(p_iMachineId, p_sMachineName)
        {
        }

    }
}
