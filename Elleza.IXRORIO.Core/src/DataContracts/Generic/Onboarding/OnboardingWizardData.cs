/*
 * Holds the input of an equipment onboarding wizard as three parts, plant, equipment and
 * connection, which OnboardingWizardData groups into one object. Each class is marked for both
 * data contract and classic runtime serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Onboarding
{
    [DataContract, Serializable]
    public class OnboardingConnectionInfo
    {
        [DataMember]
        public string ConnectionType { get; set; }

        /// <summary>
        /// CNCType, UserName and UserPassword are omitted from serialized output while null; the
        /// other connection fields are always written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string CNCType { get; set; }

        [DataMember]
        public int DXServiceId { get; set; }

        [DataMember]
        public string IPAddress { get; set; }

        [DataMember]
        public int TCPPort { get; set; }

        [DataMember]
        public bool DCILicense { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UserName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UserPassword { get; set; }
    }

    [DataContract, Serializable]
    public class OnboardingEquipmentInfo
    {
        [DataMember]
        public int EquipmentId { get; set; }

        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public int PlantId { get; set; }

        [DataMember]
        public int MakeId { get; set; }

        /// <summary>
        /// Each string ending in Other is paired with the id above it and is serialized
        /// independently of that id.
        /// </summary>
        [DataMember]
        public string MakeOther { get; set; }

        [DataMember]
        public int ModelId { get; set; }

        [DataMember]
        public string ModelOther { get; set; }

        [DataMember]
        public int ControlTypeId { get; set; }

        [DataMember]
        public string ControlTypeOther { get; set; }

        [DataMember]
        public int OptionId { get; set; }

        [DataMember]
        public string LicenseLevelWeb { get; set; }
    }


    /// <summary>
    /// Every plant member has EmitDefaultValue false, so a PlantId of zero and any null text are
    /// dropped on output, and they read back as zero or null.
    /// </summary>
    [DataContract, Serializable]
    public class OnboardingPlantInfo
    {
        [DataMember(EmitDefaultValue = false)]
        public int PlantId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PlantName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TimeZoneWeb { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Street { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string City { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string State { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PostalCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Country { get; set; }
    }

    /// <summary>
    /// Each of the three parts may be null; nothing here fills or checks them.
    /// </summary>
    [DataContract, Serializable]
    public class OnboardingWizardData
    {
        [DataMember]
        public OnboardingPlantInfo PlantInfo { get; set; }

        [DataMember]
        public OnboardingEquipmentInfo EquipmentInfo { get; set; }

        [DataMember]
        public OnboardingConnectionInfo ConnectionInfo { get; set; }
    }
}
