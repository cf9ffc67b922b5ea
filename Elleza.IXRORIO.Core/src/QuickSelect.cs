/*
 * Preset date ranges numbered 0 to 17. The numbers do not follow range length: Last_2_Days (12)
 * and Last_5_Days (13) come after This_Month (10) and Last_Two_Months (11).
 */
namespace Elleza.IXRORIO.Core
{
    public enum QuickSelect
    {
        None = 0,
        Today = 1,
        Yesterday = 2,
        Last_3_Days = 3,
        Last_7_Days = 4,
        Last_10_Days = 5,
        Last_30_Days = 6,
        Last_Week = 7,
        This_Week = 8,
        Last_Month = 9,
        This_Month = 10,
        Last_Two_Months = 11,
        Last_2_Days = 12,
        Last_5_Days = 13,
        Last_Quarter = 14,
        This_Quarter = 15,
        Days = 16,
        Weeks = 17
    }
}
