namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    /// <summary>
    /// Adds no members; the v1.3 system-info response inherits everything from v1.2.
    /// </summary>
    public class SystemInfoResponse : Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.SystemInfoResponse
    {
        public SystemInfoResponse(int p_machineId, string p_machineName) : base(p_machineId, p_machineName)
        {
        }
    }
}
