using System;
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    /// <summary>
    /// Lists the protocol versions; it is synchronous and needs no authentication, so it can be
    /// sent before logging in. It names no machine (MachineID 0 is not written) and a request has no
    /// Versions, so neither is required.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ProtocolVersions : ADCIMessage
    {
        #region Fields

        protected IEnumerable<String> m_lstVersions;
        #endregion
        #region Properties

        /* Inherited */

        public override ADCIMessage.MessageType MsgCategory { get { return ADCIMessage.MessageType.ProtocolVersions; } }

        public override ADCIMessage.MessageResponseType MsgResponseType { get { return ADCIMessage.MessageResponseType.Synchronous; } }

        public override Boolean RequiresAuthentication { get { return false; } }

        public override LicenseFeature LicenseFeature { get { return LicenseFeature.DCI; } }

        public override DCIEventType EventType { get { return DCIEventType.MIN; } }

        /* Serialized */

        [JsonProperty(Order = 7, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<String> Versions { get { return m_lstVersions; } set { m_lstVersions = value; } }
        #endregion
        #region Construction

        public ProtocolVersions(ADCIMessage.MessageIntent p_intent)
            : base(p_intent)
        {
            // Only a response fills in the list; a request keeps it null, so Versions is left out
            // of the JSON.
            if (p_intent == ADCIMessage.MessageIntent.Response)
                m_lstVersions = this.getVersions();
        }
        #endregion
        #region Functions

        /// <summary>
        /// Subclasses override this to offer a different version list.
        /// </summary>
        protected virtual IEnumerable<String> getVersions()
        {
            return new List<String>() { "1.0", "1.1", "1.2", "1.3" };
        }
        #endregion

    }
}
