/*
 * Onboarding states coded in steps of 10 from 100 to 160, with None at 0. Each name lists which of
 * DX service, plants, permissions, equipment and license are with or without.
 */
namespace Elleza.IXRORIO.Core
{
    public enum OnboardingState
    {
        None = 0,
        NoDXService = 100,
        NoDXServiceWithoutPermissions = 110,
        DXServiceWithoutPlantWithoutPermissions = 120,
        DXServiceWithPlantsWithoutPermissionsForEquipment = 130,
        DXServiceWithoutEquipmentWithPermissionsWithoutLicense = 140,
        DXServiceWithoutEquipmentWithPermissionsWithLicenseNoLicenseAvailable = 150,
        DXServiceWithoutEquipmentWithPermissionsWithLicense =  160
    }
}
