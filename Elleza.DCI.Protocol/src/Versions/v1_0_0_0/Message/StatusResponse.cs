/*
 * Base for status replies. It fixes the Response intent, asynchronous delivery and authentication,
 * and leaves the category and event type to subclasses. It carries optional paths, which are
 * omitted when null, and a Result that StringEnumConverter writes as the enum member's name rather
 * than its number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public abstract class StatusResponse : ADCIMessage
    {
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.None;

        [JsonProperty(Order = 7,NullValueHandling=NullValueHandling.Ignore)]
        public virtual IEnumerable<string> Paths { get; set; }

        [JsonProperty(Order = 8)]
        [JsonConverter(typeof(StringEnumConverter))]
        public MessageResponseStatus Result { get; set; }
      
        public StatusResponse(bool p_bIncludeMachineInfo = false, int p_iMachineId = 0, string p_sMachineName = null, IEnumerable<string> p_sPaths = null) : base(MessageIntent.Response)
        {
            // MachineID and MachineName are set only when the flag is true. When it is false, the
            // id and name arguments are ignored and whatever the base constructor set stays in
            // place.
            if (p_bIncludeMachineInfo)
            {
                MachineID = p_iMachineId;
                MachineName = p_sMachineName;
            }

            Paths = p_sPaths;
           
        }
    }
}
