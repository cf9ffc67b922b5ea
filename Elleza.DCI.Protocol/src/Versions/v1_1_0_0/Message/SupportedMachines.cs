using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// The identifier properties have no JsonProperty, so they are not written to or read from the
    /// JSON under opt-in serialization.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class SupportedMachines : Versions.v1_0_0_0.Message.SupportedMachines, IDCIMessageProperties
    {
        /// <summary>
        /// Gets or sets the associated identifier.
        /// </summary>
        /// <value>The associated identifier.</value>
        public string AssociatedId { get; set; }

        /// <summary>
        /// Gets or sets the client identifier.
        /// </summary>
        /// <value>The client identifier.</value>
        public string ClientId { get; set; }
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportedMachines" /> class.
        /// </summary>
        /// <param name="p_intent">The p intent.</param>
        public SupportedMachines(MessageIntent p_intent)
            : base(p_intent)
        {
        }
        #endregion
    }
}
