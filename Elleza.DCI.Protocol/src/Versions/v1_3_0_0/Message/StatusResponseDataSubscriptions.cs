/*
 * Makes the v1_2_0_0 StatusResponseDataSubscriptions available in v1_3_0_0. The constructor passes
 * the machine id, machine name and path strings unchanged to the base, and the type adds no
 * members.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class StatusResponseDataSubscriptions : v1_2_0_0.Message.StatusResponseDataSubscriptions
    {
        public StatusResponseDataSubscriptions(
                    int p_iMachineId,
                    string p_sMachineName,
                    IEnumerable<string> p_sPaths) :
                base(p_iMachineId, p_sMachineName, p_sPaths)
        {
        }
    }
}
