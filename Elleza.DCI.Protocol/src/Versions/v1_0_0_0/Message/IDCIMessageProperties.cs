/*
 * Declares the JSON properties shared by version 1.0 messages; Order values 1, 2, 5 and 6 fix
 * their position in the output.
 */
using Newtonsoft.Json;
using System;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public interface IDCIMessageProperties
    {
        [JsonProperty(Order = 1)]
        string Intent { get; }

        [JsonProperty(Order = 2)]
        string Type { get; }

        /// <summary>
        /// A MachineID of 0 is left out of the JSON.
        /// </summary>
        [JsonProperty(Order = 5, DefaultValueHandling = DefaultValueHandling.Ignore)]
        int MachineID { get; set; }

        /// <summary>
        /// A null MachineName is left out of the JSON.
        /// </summary>
        [JsonProperty(Order = 6, NullValueHandling = NullValueHandling.Ignore)]
        string MachineName { get; set; }
    }
}
