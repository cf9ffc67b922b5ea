/*
 * Three shift display modes: None is 0, by day 1, by equipment 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ShiftDisplayType
    {
        None = 0,
        ShiftByDay = 1,
        ShiftByEquipment = 2
    }
}
