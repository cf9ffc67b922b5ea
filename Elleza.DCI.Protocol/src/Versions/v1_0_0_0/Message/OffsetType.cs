/*
 * Groups offset measurements under a type label for use inside ToolOffset. Both properties are
 * written even when null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
  public class OffsetType
    {
        [JsonProperty(Order = 1)] public string Type { get; set; }

        [JsonProperty(Order = 2)] public IEnumerable<OffsetMeasurement> Measurements { get; set; }


    }
}
