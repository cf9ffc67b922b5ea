namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    /// <summary>
    /// Adds no members; v1.3 buffered playback updates reuse the v1.2 behaviour unchanged.
    /// </summary>
    public class PlaybackBufferedUpdate : Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBufferedUpdate
    {
        public PlaybackBufferedUpdate(int p_machineId, string p_machineName) : base(p_machineId, p_machineName)
        {
        }
    }
}
