using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.WCF.ServiceContracts
{
    /// <summary>
    /// Body of the proxy's TestMethod: a flag and a text, echoed back.
    /// </summary>
    [DataContract]
    public class CompositeType
    {
        [DataMember]
        public bool BoolValue { get; set; }

        [DataMember]
        public string StringValue { get; set; }
    }
}
