/*
 * Makes the v1_2_0_0 ParameterFileResponse available in v1_3_0_0. The constructor passes the file
 * path, machine id and machine name unchanged to the base.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;

    [Serializable]
    public class ParameterFileResponse : v1_2_0_0.Message.ParameterFileResponse
    {
        public ParameterFileResponse(
            string p_sFilePath,
            int p_machineId,
            string p_machineName) : base(p_sFilePath, p_machineId, p_machineName)
        {
        }
    }
}
