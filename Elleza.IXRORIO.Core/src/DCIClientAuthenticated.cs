/*
 * Authentication states 0 to 3; each Description repeats its member's name, and None is the
 * default.
 */
using System.ComponentModel;
using System.Xml.Schema;

namespace Elleza.IXRORIO.Core
{
    public enum DCIClientAuthenticated
    {
        [Description("None")]
        None = 0,
        [Description("Pending")]
        Pending = 1,
        [Description("Success")]
        Success = 2,
        [Description("Failure")]
        Failure = 3,
    }
}
