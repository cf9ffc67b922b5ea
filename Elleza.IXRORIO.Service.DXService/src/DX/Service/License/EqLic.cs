/*
 * Defines a serializable record of one equipment's license name, feature names and ID, plus
 * whether it is currently running and the command GUID that stops it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.DX.Service.License
{
    [DataContract(Namespace = "")]
    public class EqLic
    {
        [DataMember]
        public bool Status { get; set; }
        [DataMember]
        public int EquipmentID { get; set; }
        [DataMember]
        public string License { get; set; }
        [DataMember]
        public IEnumerable<string> Features { get; set; }
        [DataMember]
        public string GUID { get; set; }
    }
}
