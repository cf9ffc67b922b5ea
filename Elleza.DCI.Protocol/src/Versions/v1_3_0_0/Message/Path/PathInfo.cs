/*
 * Makes the v1_2_0_0 PathInfo available in v1_3_0_0, adding no members.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.Path
{
    using System;

    [Serializable]
    public class PathInfo : v1_2_0_0.Message.Path.PathInfo
    {
    }
}
