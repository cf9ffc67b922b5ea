/*
 * Makes the v1_2_0_0 WorkOffset available in v1_3_0_0, through a parameterless constructor.
 */
using Newtonsoft.Json;
using System;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    [Serializable]
    public class WorkOffset : v1_2_0_0.Message.WorkOffset
    {
        public WorkOffset() : base()
        {
        }
    }
}
