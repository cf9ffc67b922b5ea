using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    /// <summary>
    /// DCI machine > DCI machine , DCI machine > Host
    /// Sent by a DCI machine to send updated parameter or parameters. 
    /// Use a ParameterUpdateRequest to request this message. 
    /// If a parameter value is missed in this message, that parameter will be treated as “NA” 
    /// (i.e. “NA” for Strings; “0” for Int32 and “0.0” for Float64).  
    /// This message can be triggered to send without being requested by one of the three use-cases:
    /// • All Parameters are sent via a ParameterNotification if the machine’s
    /// InternalMachineState is changed from or to an OnAndReady state (Off Ready, On Ready, Off Issue, On Issue)
    /// • All Parameters are sent via a ParameterNotification if the machine’s
    /// InternalMachineState stays in an OnAndIssue unacknowledged state (Off Issue, On Issue - to be verified)
    /// • All Parameters are sent via a ParameterNotification if the machine’s
    /// InternalMachineState stays in an Idle state for a period (Idle with seconds)
    /// • Every Parameter in this message (regardless of its ParameterGroup)
    /// is sent via a ParameterNotification if the machine’s InternalMachineState stays in an OnAndReady state (Off Ready, On Ready, Off Issue, On Issue) without a change for
    /// a period (OnAndReady with Seconds)
    /// • DCI-V-102/Elleza would like to send Parameters (based on a DCI guideline / recommendation)
    /// </summary>
    public class ParameterNotification : v1_1_0_0.Message.ParameterNotification
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="ParameterNotification"/> class.
        /// </summary>
        /// <param name="p_machineId">The machines unique id.</param>
        /// <param name="p_machineName">The machines name.</param>
        public ParameterNotification(int p_machineId, string p_machineName):base(p_machineId, p_machineName)
        {
        }
    }
}
