/*
 * Makes the v1_2_0_0 StatusResponseAuthenticate available in v1_3_0_0. Its optional arguments
 * default to no machine info, id 0 and a null name.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using System;

    [Serializable]
    public class StatusResponseAuthenticate : v1_2_0_0.Message.StatusResponseAuthenticate
    {
        public StatusResponseAuthenticate(bool p_bIncludeMachineInfo = false,
                int p_iMachineId = 0, string p_sMachineName = null)
                : base(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName)
        {
        }
    }
}
