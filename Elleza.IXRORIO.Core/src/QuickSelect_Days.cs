/*
 * Day-count choices where each value is the number of days back. Today is 0, Yesterday is 1, and
 * Last_2 through Last_30 each equal their count. Only Last_2 onward carry a System.ComponentModel
 * Description, which holds that count as text. For example, Last_7 is 7 with Description "7".
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    public enum QuickSelect_Days
    {
        /// <summary>
        /// Today and Yesterday have no Description attribute, so code that reads the attribute
        /// finds none for values 0 and 1.
        /// </summary>
        Today = 0,
        Yesterday = 1,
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
        [Description("13")]
        Last_13 = 13,
        [Description("14")]
        Last_14 = 14,
        [Description("15")]
        Last_15 = 15,
        [Description("16")]
        Last_16 = 16,
        [Description("17")]
        Last_17 = 17,
        [Description("18")]
        Last_18 = 18,
        [Description("19")]
        Last_19 = 19,
        [Description("20")]
        Last_20 = 20,
        [Description("21")]
        Last_21 = 21,
        [Description("22")]
        Last_22 = 22,
        [Description("23")]
        Last_23 = 23,
        [Description("24")]
        Last_24 = 24,
        [Description("25")]
        Last_25 = 25,
        [Description("26")]
        Last_26 = 26,
        [Description("27")]
        Last_27 = 27,
        [Description("28")]
        Last_28 = 28,
        [Description("29")]
        Last_29 = 29,
        [Description("30")]
        Last_30 = 30,
    }
}
