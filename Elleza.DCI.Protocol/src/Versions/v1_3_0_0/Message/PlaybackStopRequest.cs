namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    /// <summary>
    /// Adds no members; the v1.3 stop request inherits everything from v1.2.
    /// </summary>
    public class PlaybackStopRequest : Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest
    {
        public PlaybackStopRequest(int p_machineId, string p_machineName) : base(p_machineId, p_machineName)
        {
        }
    }
}
