/*
 * Makes the v1_2_0_0 VariablePath available in v1_3_0_0, adding no members.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.Path
{
    using Newtonsoft.Json;
    using System;

    [Serializable]
    public class VariablePath : v1_2_0_0.Message.Path.VariablePath
    {
    }
}
