/*
 * Version 1.1 base path type; it adds no members, and its constructor only calls the 1.0 PathBase,
 * so every serialized member comes from the 1.0 class.
 */
using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class PathBase : Versions.v1_0_0_0.Message.Path.PathBase
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="PathBase"/> class.
        /// </summary>
        public PathBase()
            : base()
        {
        }
        #endregion
    }

}
