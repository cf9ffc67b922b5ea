using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path
{
    /// <summary>
    /// Adds no members over the base work offset path; it only gives this version its own type.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class WorkOffsetPath : Versions.v1_0_0_0.Message.Path.WorkOffsetPath
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkOffsetPath"/> class.
        /// </summary>
        public WorkOffsetPath()
            : base()
        {
        }
        #endregion
    }
}
