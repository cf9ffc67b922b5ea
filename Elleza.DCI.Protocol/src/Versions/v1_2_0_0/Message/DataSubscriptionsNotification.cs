namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    /// <summary>
    /// Adds no members; machine id and name pass straight to the v1.1 base constructor.
    /// </summary>
    public class DataSubscriptionsNotification : Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.DataSubscriptionsNotification
    {
        public DataSubscriptionsNotification(int p_machineId, string p_machineName) : base(p_machineId, p_machineName)
        {
        }
    }
}
