/*
 * Downtime association scopes 1 to 4; no member has value 0.
 */
namespace Elleza.IXRORIO.Core
{
    public enum AssociatedScheduledDowntimeType
    {
        All = 1,
        Equipment = 2,
        Plant = 3,
        EquipmentGroup = 4
    }
}
