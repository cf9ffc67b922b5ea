/*
 * Version 1.1 variable path; it derives from the 1.0 SystemVariablePath and adds nothing of its
 * own.
 */
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class VariablePath : Versions.v1_0_0_0.Message.Path.SystemVariablePath
    {

        #region Construction
        public VariablePath()
            : base()
        {
        }
        #endregion
    }
}
