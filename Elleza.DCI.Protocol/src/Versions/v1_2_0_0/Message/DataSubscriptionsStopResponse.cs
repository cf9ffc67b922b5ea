/*
 * Makes the v1_1_0_0 DataSubscriptionsStopResponse available in v1_2_0_0. The constructor passes
 * the machine id, machine name and path strings in the same order to the base, and the type adds
 * no members of its own.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    [Serializable]
    public class DataSubscriptionsStopResponse : v1_1_0_0.Message.DataSubscriptionsStopResponse
    {
        public DataSubscriptionsStopResponse
            (
                int p_iMachineId,
                string p_sMachineName,
                IEnumerable<string> p_sPaths
            ) :
            base(p_iMachineId, p_sMachineName, p_sPaths)
        {
        }
    }
}
