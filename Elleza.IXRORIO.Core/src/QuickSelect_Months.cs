/*
 * Month-count choices. This_Month is 0 and Last_Month is 1; Last_2 through Last_12 each equal
 * their count and carry a matching Description string. The first two members have no Description.
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    public enum QuickSelect_Months
    {
        This_Month = 0,
        Last_Month = 1,
        [Description("2")]
        Last_2 = 2,
        [Description("3")]
        Last_3 = 3,
        [Description("4")]
        Last_4 = 4,
        [Description("5")]
        Last_5 = 5,
        [Description("6")]
        Last_6 = 6,
        [Description("7")]
        Last_7 = 7,
        [Description("8")]
        Last_8 = 8,
        [Description("9")]
        Last_9 = 9,
        [Description("10")]
        Last_10 = 10,
        [Description("11")]
        Last_11 = 11,
        [Description("12")]
        Last_12 = 12,
    }
}
