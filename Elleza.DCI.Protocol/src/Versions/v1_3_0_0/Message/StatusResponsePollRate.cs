namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    /// <summary>
    /// Adds no members; the v1.3 poll-rate response is the v1.2 one unchanged.
    /// </summary>
    public class StatusResponsePollRate : Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.StatusResponsePollRate
    {
        public StatusResponsePollRate(int p_iMachineId, string p_sMachineName) : base(p_iMachineId, p_sMachineName)
        {
        }
    }
}
