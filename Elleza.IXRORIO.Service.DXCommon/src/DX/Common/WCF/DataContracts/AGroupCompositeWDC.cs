using System.Runtime.Serialization;

namespace Elleza.DX.Common.WCF.DataContracts
{
    /// <summary>
    /// Base of the composite layout: a group holds groups and commands, a command holds its
    /// communication objects and expressions.
    /// </summary>
    [DataContract()]
    [KnownType(typeof(CVPLCGroupWDC))]
    [KnownType(typeof(CVPLCCommandWDC))]
    public abstract class AGroupCompositeWDC
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string GUID { get; set; }

        [DataMember]
        public string EquipmentID { get; set; }

        [DataMember]
        public VPLCStartupType Startup { get; set; }

        [DataMember]
        public VPLCCommunicationState State { get; set; }

        public abstract void Copy(AGroupCompositeWDC p_oComposite);

        public abstract void Validate();
    }
}
