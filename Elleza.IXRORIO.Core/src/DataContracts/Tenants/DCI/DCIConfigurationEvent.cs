using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    /// <summary>
    /// Configuration event. The constructor presets EventType so a new instance serializes as
    /// "configuration".
    /// </summary>
    [Serializable]
    [DataContract(Name = "DCIConfigurationEvent")]
    public class DCIConfigurationEvent : ADxDCIEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DCIConfigurationEvent" /> class.
        /// </summary>
        public DCIConfigurationEvent()
        {
            this.EventType = DCIEventType.Configuration;
        }
    }
}
