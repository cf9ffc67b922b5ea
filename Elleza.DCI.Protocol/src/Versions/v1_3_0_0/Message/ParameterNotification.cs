namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    /// <summary>
    /// Adds no members, so a v1.3 parameter notification behaves exactly like v1.2.
    /// </summary>
    public class ParameterNotification : Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.ParameterNotification
    {
        public ParameterNotification(int p_machineId, string p_machineName) : base(p_machineId, p_machineName)
        {
        }
    }
}
