using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    /// <summary>
    /// Checks of item numbers (part and work order numbers) against the patterns of the ItemFormat table.
    /// </summary>
    public static class ItemFormatExtensions
    {
        /// <summary>
        /// True when the whole number matches one of the formats, each a regular expression.
        /// </summary>
        public static bool ValidatePartNoFormat(this List<string> p_lstFormats, string p_partNumber)
        {
            return p_partNumber != null && p_lstFormats.Any(x => !string.IsNullOrEmpty(x) && Regex.IsMatch(p_partNumber, "^(?:" + x + ")$"));
        }
    }
}
