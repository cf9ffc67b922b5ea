using System;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class Authenticate.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class Authenticate : v1_0_0_0.Message.Authenticate, IDCIMessageProperties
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
        /// Initializes a new instance of the <see cref="Authenticate"/> class.
        /// </summary>
        /// <param name="p_sKey">The p s key.</param>
        public Authenticate(String p_sKey)
            : base(p_sKey)
        {
        }


        #endregion
    }
}
