/*
 * Version 1.1 axis positions message, extending the 1.0 one with optional Mode and Load strings.
 */
using System;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class AxisPositions : Versions.v1_0_0_0.Message.AxisPositions
    {
        #region Properties

        /// <summary>
        /// Mode and Load are written third and fourth and left out when null, so an instance
        /// without them serializes only its inherited members.
        /// </summary>
        [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        public String Mode { get; set; }

        [JsonProperty(Order = 4, NullValueHandling = NullValueHandling.Ignore)]
        public String Load { get; set; }

        #endregion
        #region Construction

        public AxisPositions()
            : base()
        {
        }
        #endregion
    }
}
