namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    /// <summary>
    /// Adds no members, carrying the v1.2 playback update into v1.3 unchanged.
    /// </summary>
    public class PlaybackUpdate : Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackUpdate
    {
        public PlaybackUpdate(int p_machineId, string p_machineName) : base(p_machineId, p_machineName)
        {
        }
    }
}
