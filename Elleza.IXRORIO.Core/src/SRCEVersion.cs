/*
 * Three variants with readable Description text; numbering starts at 1, leaving 0 unnamed.
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    public enum SRCEVersion
    {
        [Description("standard")]      Standard = 1,
        [Description("extended 0-20ma")]      Extended0_20ma = 2,
        [Description("extended 0-10v")]      Extended0_10v = 3     
    }
}
