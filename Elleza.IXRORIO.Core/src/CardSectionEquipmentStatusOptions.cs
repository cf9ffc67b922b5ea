/*
 * Status display options 1 to 3; no member has value 0.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionEquipmentStatusOptions
    {
        GeneralEquipmentStatus = 1,
        SpecificEquipmentStatus = 2,
        CurrentStatus = 3
    }
}
