/*
 * A synchronous message listing the machines on offer, needing authentication but no license.
 * MachineID and MachineName are overridden and marked JsonIgnore, so neither is written.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class SupportedMachines : ADCIMessage
    {
        public override MessageType MsgCategory => MessageType.SupportedMachines;
        public override MessageResponseType MsgResponseType => MessageResponseType.Synchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.None;
        public override DCIEventType EventType => DCIEventType.General;


        [JsonProperty(Order = 7,NullValueHandling=NullValueHandling.Ignore)]
        public List<Equipment> Machines { get; set; }


        [JsonIgnore]
        public override int MachineID { get; set; }
        [JsonIgnore]
        public override string MachineName { get; set; }

        public SupportedMachines(MessageIntent p_intent) : base(p_intent)
        {
            // Only a response gets an empty Machines list ready to be filled. For any other
            // intent, Machines stays null and is left out of the JSON.
            if (p_intent == MessageIntent.Response)
            {
                Machines=new List<Equipment>();
            }
        }
    }
}
