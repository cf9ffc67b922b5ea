/*
 * Makes the v1_1_0_0 AxisFeedrate type available in v1_2_0_0, adding no members.
 */
using System;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    [Serializable]
    public class AxisFeedrate : v1_1_0_0.Message.AxisFeedrate
    {
    }
}
