/*
 * Reset interval kinds numbered from 1. Set_Interval is 2 here but 3 in QuickSelectInterval.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ResetIntervalTypes
    {
        Rolling = 1,
        Set_Interval = 2,
        Current_Shift = 3,
        Per_Hour = 4,
        Current_Shift_Per_Hour = 5
    }
}
