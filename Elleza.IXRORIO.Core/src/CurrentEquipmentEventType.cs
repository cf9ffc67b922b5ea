/*
 * EquipmentStatus is the sole member and the default zero value.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CurrentEquipmentEventType
    {
        EquipmentStatus = 0
    }
}
