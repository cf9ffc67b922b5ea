using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    /// <summary>
    /// Its constructor sets the event type, so EventTypeString is correct before deserialization
    /// fills anything in.
    /// </summary>
    [DataContract(Name = "DCIConfigurationChangeEvent")]
    public class DCIConfigurationChangeEvent : ADxDCIEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DCIConfigurationChangeEvent" /> class.
        /// </summary>
        public DCIConfigurationChangeEvent()
        {
            this.EventType = DCIEventType.ConfigurationChange;
        }
    }
}
