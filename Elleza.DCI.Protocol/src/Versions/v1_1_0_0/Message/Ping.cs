using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class Ping.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Ping" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Ping" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class Ping : Versions.v1_0_0_0.Message.Ping, IDCIMessageProperties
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
        /// Initializes a new instance of the <see cref="Ping" /> class.
        /// </summary>
        /// <param name="p_intent">The p intent.</param>
        public Ping(MessageIntent p_intent)
            : base(p_intent)
        {
        }
        #endregion
    }

}
