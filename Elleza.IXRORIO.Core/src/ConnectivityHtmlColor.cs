/*
 * Holds an HTML hex colour in each member's Description attribute: start and end pairs at 1–2, 3–4
 * and 5–6, plus None at 0.
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    public enum ConnectivityHtmlColor
    {
        [Description("#000000")]
        None = 0,
        [Description("#008000")]
        SourceStartColor = 1,       //Equipment
        [Description("#FF0000")]
        SourceEndColor = 2,
        [Description("#004B00")]
        CommandStartColor = 3,      //Command
        [Description("#8B0000")]
        CommandEndColor = 4,
        [Description("#7CFC00")]
        RestStartColor = 5,         //Cloud
        [Description("#FA7272")]
        RestEndColor = 6
    }
}
