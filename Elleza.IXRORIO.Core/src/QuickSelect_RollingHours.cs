/*
 * Rolling window lengths of 1 to 48 hours. Each value is one less than the hour count in its name
 * and Description: Rolling_1 is 0 with "1", Rolling_24 is 23 with "24", and Rolling_48 is 47 with
 * "48". Getting the hour count therefore means adding 1 to the value or reading the Description.
 * Every member carries a Description.
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    public enum QuickSelect_RollingHours
    {
        /// <summary>
        /// Rolling_1 takes the value 0, so the default value of this enum is the one-hour window.
        /// </summary>
        [Description("1")]
        Rolling_1 = 0,
        [Description("2")]
        Rolling_2 = 1,
        [Description("3")]
        Rolling_3 = 2,
        [Description("4")]
        Rolling_4 = 3,
        [Description("5")]
        Rolling_5 = 4,
        [Description("6")]
        Rolling_6 = 5,
        [Description("7")]
        Rolling_7 = 6,
        [Description("8")]
        Rolling_8 = 7,
        [Description("9")]
        Rolling_9 = 8,
        [Description("10")]
        Rolling_10 = 9,
        [Description("11")]
        Rolling_11 = 10,
        [Description("12")]
        Rolling_12 = 11,
        [Description("13")]
        Rolling_13 = 12,
        [Description("14")]
        Rolling_14 = 13,
        [Description("15")]
        Rolling_15 = 14,
        [Description("16")]
        Rolling_16 = 15,
        [Description("17")]
        Rolling_17 = 16,
        [Description("18")]
        Rolling_18 = 17,
        [Description("19")]
        Rolling_19 = 18,
        [Description("20")]
        Rolling_20 = 19,
        [Description("21")]
        Rolling_21 = 20,
        [Description("22")]
        Rolling_22 = 21,
        [Description("23")]
        Rolling_23 = 22,
        [Description("24")]
        Rolling_24 = 23,
        [Description("25")]
        Rolling_25 = 24,
        [Description("26")]
        Rolling_26 = 25,
        [Description("27")]
        Rolling_27 = 26,
        [Description("28")]
        Rolling_28 = 27,
        [Description("29")]
        Rolling_29 = 28,
        [Description("30")]
        Rolling_30 = 29,
        [Description("31")]
        Rolling_31 = 30,
        [Description("32")]
        Rolling_32 = 31,
        [Description("33")]
        Rolling_33 = 32,
        [Description("34")]
        Rolling_34 = 33,
        [Description("35")]
        Rolling_35 = 34,
        [Description("36")]
        Rolling_36 = 35,
        [Description("37")]
        Rolling_37 = 36,
        [Description("38")]
        Rolling_38 = 37,
        [Description("39")]
        Rolling_39 = 38,
        [Description("40")]
        Rolling_40 = 39,
        [Description("41")]
        Rolling_41 = 40,
        [Description("42")]
        Rolling_42 = 41,
        [Description("43")]
        Rolling_43 = 42,
        [Description("44")]
        Rolling_44 = 43,
        [Description("45")]
        Rolling_45 = 44,
        [Description("46")]
        Rolling_46 = 45,
        [Description("47")]
        Rolling_47 = 46,
        /// <summary>
        /// 47 is the highest value, standing for 48 hours. An int of 48 or more cast to this enum
        /// names no member.
        /// </summary>
        [Description("48")]
        Rolling_48 = 47,
    }
}
