/*
 * Preset date ranges numbered 0 to 19, with 1 unused: None is 0 and Most_Recent is 2. The
 * multi-day ranges 13 to 16 follow the quarter entries instead of the day entries.
 */
namespace Elleza.IXRORIO.Core
{
    public enum QuickSelectDate
    {
        None = 0,
        Most_Recent = 2,
        Last_Hour = 3,
        This_Hour = 4,
        Yesterday = 5,
        Today = 6,
        Last_Week = 7,
        This_Week = 8,
        Last_Month = 9,
        This_Month = 10,
        Last_Quarter = 11,
        This_Quarter = 12,
        Last_Two_Days = 13,
        Last_Three_Days = 14,
        Last_Five_Days = 15,
        Last_Seven_Days = 16,
        Days = 17,
        Weeks = 18,
        CurrentShift = 19
    }
}
