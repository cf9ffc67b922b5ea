using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.WCF.ServiceContracts
{
    /// <summary>
    /// JSON body of the MTConnect proxy: the agent URL, the element to return and the timeout in
    /// milliseconds (as text).
    /// </summary>
    [DataContract]
    public class MTConnectProxyParameters
    {
        [DataMember]
        public string URL { get; set; }

        [DataMember]
        public string ReturnDataType { get; set; }

        [DataMember]
        public string Timeout { get; set; }
    }
}
