/*
 * Makes the v1_1_0_0 AxisPositions type available in v1_2_0_0, adding no members.
 */
using Newtonsoft.Json;
using System;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    [Serializable]
    public class AxisPositions : v1_1_0_0.Message.AxisPositions
    {
    }
}
