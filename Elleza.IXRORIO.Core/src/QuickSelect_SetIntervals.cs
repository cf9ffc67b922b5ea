/*
 * Set interval counts of 1 to 48. Each value is one less than the number in its name and
 * Description: Interval_1 is 0 with "1", Interval_12 is 11 with "12", and Interval_48 is 47 with
 * "48". The count is therefore the value plus 1 or the parsed Description, and every member
 * carries one. The numbering matches QuickSelect_RollingHours member for member, so a cast by
 * value maps Interval_n to Rolling_n.
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    public enum QuickSelect_SetIntervals
    {
        /// <summary>
        /// Interval_1 takes the value 0, so default(QuickSelect_SetIntervals) is the one-interval
        /// choice.
        /// </summary>
        [Description("1")]
        Interval_1 = 0,
        [Description("2")]
        Interval_2 = 1,
        [Description("3")]
        Interval_3 = 2,
        [Description("4")]
        Interval_4 = 3,
        [Description("5")]
        Interval_5 = 4,
        [Description("6")]
        Interval_6 = 5,
        [Description("7")]
        Interval_7 = 6,
        [Description("8")]
        Interval_8 = 7,
        [Description("9")]
        Interval_9 = 8,
        [Description("10")]
        Interval_10 = 9,
        [Description("11")]
        Interval_11 = 10,
        [Description("12")]
        Interval_12 = 11,
        [Description("13")]
        Interval_13 = 12,
        [Description("14")]
        Interval_14 = 13,
        [Description("15")]
        Interval_15 = 14,
        [Description("16")]
        Interval_16 = 15,
        [Description("17")]
        Interval_17 = 16,
        [Description("18")]
        Interval_18 = 17,
        [Description("19")]
        Interval_19 = 18,
        [Description("20")]
        Interval_20 = 19,
        [Description("21")]
        Interval_21 = 20,
        [Description("22")]
        Interval_22 = 21,
        [Description("23")]
        Interval_23 = 22,
        [Description("24")]
        Interval_24 = 23,
        [Description("25")]
        Interval_25 = 24,
        [Description("26")]
        Interval_26 = 25,
        [Description("27")]
        Interval_27 = 26,
        [Description("28")]
        Interval_28 = 27,
        [Description("29")]
        Interval_29 = 28,
        [Description("30")]
        Interval_30 = 29,
        [Description("31")]
        Interval_31 = 30,
        [Description("32")]
        Interval_32 = 31,
        [Description("33")]
        Interval_33 = 32,
        [Description("34")]
        Interval_34 = 33,
        [Description("35")]
        Interval_35 = 34,
        [Description("36")]
        Interval_36 = 35,
        [Description("37")]
        Interval_37 = 36,
        [Description("38")]
        Interval_38 = 37,
        [Description("39")]
        Interval_39 = 38,
        [Description("40")]
        Interval_40 = 39,
        [Description("41")]
        Interval_41 = 40,
        [Description("42")]
        Interval_42 = 41,
        [Description("43")]
        Interval_43 = 42,
        [Description("44")]
        Interval_44 = 43,
        [Description("45")]
        Interval_45 = 44,
        [Description("46")]
        Interval_46 = 45,
        [Description("47")]
        Interval_47 = 46,
        /// <summary>
        /// 47 is the highest value. An int of 48 or more cast to this enum names no member.
        /// </summary>
        [Description("48")]
        Interval_48 = 47
    }
}
