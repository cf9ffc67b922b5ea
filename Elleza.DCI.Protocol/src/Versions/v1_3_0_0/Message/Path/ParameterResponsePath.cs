/*
 * Makes the v1_2_0_0 ParameterResponsePath available in v1_3_0_0, adding no members.
 */
using Newtonsoft.Json;
using System;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.Path
{
    [Serializable]
    public class ParameterResponsePath : v1_2_0_0.Message.Path.ParameterResponsePath
    {
    }
}
