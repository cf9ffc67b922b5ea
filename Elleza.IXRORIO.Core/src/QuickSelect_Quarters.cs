/*
 * Quarter-count choices valued 0 to 4. Only Last_2 through Last_4 have Descriptions, and each
 * matches its value.
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    public enum QuickSelect_Quarters
    {
        This_Quarter = 0,
        Last_Quarter = 1,
        [Description("2")]
        Last_2 = 2,
        [Description("3")]
        Last_3 = 3,
        [Description("4")]
        Last_4 = 4
    }
}
