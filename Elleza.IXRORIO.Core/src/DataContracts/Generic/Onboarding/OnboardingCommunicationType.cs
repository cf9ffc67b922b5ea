/*
 * Names a communication type and its port; a null Name or a Port of zero is left out when
 * serialized.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Onboarding
{
    [DataContract]
    public class OnboardingCommunicationType
    {
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Port { get; set; }
    }
}
