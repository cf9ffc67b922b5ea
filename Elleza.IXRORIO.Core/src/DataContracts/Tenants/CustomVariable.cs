/*
 * Marks a custom variable definition as a data contract, so only the members tagged DataMember are
 * serialized. These are the id, names, description, type id, status byte and input type.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [DataContract]
    public class CustomVariable
    {
        [DataMember]
        public Int32 CustomVariableId { get; set; }
        [DataMember]
        public string CustomVariableName { get; set; }
        [DataMember]
        public string CustomVariableDisplayName { get; set; }
        [DataMember]
        public string CustomVariableDescription { get; set; }
        [DataMember]
        public Int32 CustomVariableTypeId { get; set; }
        [DataMember]
        public Byte StatusId { get; set; }
        [DataMember]
        public Int32 CustomVariableInputType { get; set; }
    }
}
