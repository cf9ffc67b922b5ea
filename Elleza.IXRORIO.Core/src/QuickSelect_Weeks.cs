/*
 * Week-count choices where each value is the number of weeks back. This_Week is 0, Last_Week is 1,
 * and Last_2 through Last_52 each equal their count. Members from Last_2 onward carry a
 * Description holding the same number as text; for example, Last_26 is 26 with "26". Unlike
 * QuickSelect_RollingHours and QuickSelect_SetIntervals, no offset applies, so value and count
 * agree.
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    public enum QuickSelect_Weeks
    {
        /// <summary>
        /// This_Week and Last_Week have no Description attribute, so code that reads the attribute
        /// finds none for values 0 and 1.
        /// </summary>
        This_Week = 0,
        Last_Week = 1,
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
        [Description("31")]
        Last_31 = 31,
        [Description("32")]
        Last_32 = 32,
        [Description("33")]
        Last_33 = 33,
        [Description("34")]
        Last_34 = 34,
        [Description("35")]
        Last_35 = 35,
        [Description("36")]
        Last_36 = 36,
        [Description("37")]
        Last_37 = 37,
        [Description("38")]
        Last_38 = 38,
        [Description("39")]
        Last_39 = 39,
        [Description("40")]
        Last_40 = 40,
        [Description("41")]
        Last_41 = 41,
        [Description("42")]
        Last_42 = 42,
        [Description("43")]
        Last_43 = 43,
        [Description("44")]
        Last_44 = 44,
        [Description("45")]
        Last_45 = 45,
        [Description("46")]
        Last_46 = 46,
        [Description("47")]
        Last_47 = 47,
        [Description("48")]
        Last_48 = 48,
        [Description("49")]
        Last_49 = 49,
        [Description("50")]
        Last_50 = 50,
        [Description("51")]
        Last_51 = 51,
        /// <summary>
        /// Last_52 is the highest value. An int of 53 or more cast to this enum names no member.
        /// </summary>
        [Description("52")]
        Last_52 = 52
    }
}
