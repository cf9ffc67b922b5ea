/*
 * An abstract v1_3_0_0 layer over the v1_2_0_0 status response. Every argument is optional, with
 * defaults of no machine info, id 0, a null name and null paths, and all of them are passed to the
 * base as given.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public abstract class StatusResponse : v1_2_0_0.Message.StatusResponse
    {
        public StatusResponse(bool p_bIncludeMachineInfo = false,
                int p_iMachineId = 0,
                string p_sMachineName = null,
                IEnumerable<string> p_sPaths = null)
                : base(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName, p_sPaths)
        {
        }
    }
}
