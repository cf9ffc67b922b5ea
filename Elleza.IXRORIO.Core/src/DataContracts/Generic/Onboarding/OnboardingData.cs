/*
 * Holds yes or no flags for onboarding state on permissions, plants, equipment, a service and
 * licenses; unlike its neighbours it has no serialization attributes.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic.Onboarding
{
    public class OnboardingData
    {
        public bool OnboardingNewEquipment { get; set; }

        public bool HasDXServicePermissions { get; set; }

        public bool HasDXService { get; set; }

        public bool HasPlantPermissions { get; set; }

        public bool HasPlants { get; set; }

        public bool HasEquipmentPermissions { get; set; }

        public bool HasEquipment { get; set; }

        public bool HasLicenses { get; set; }

        public bool HasLicenseAvailable { get; set; }
    }
}
