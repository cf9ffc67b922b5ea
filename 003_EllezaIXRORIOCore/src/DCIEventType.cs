using System.ComponentModel;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// Marked as a data contract with EnumMember on each value, so members serialize by name.
    /// Renaming one changes what is exchanged, even if the number stays.
    /// </summary>
    [DataContract]
    public enum DCIEventType
    {
        /// <summary>
        /// NONE is upper case while its Description is "None". The serialized name is NONE.
        /// </summary>
        [Description("None")]
        [EnumMember()]
        NONE = 0,

        [Description("Configuration")]
        [EnumMember()]
        Configuration = 1,

        [Description("ConfigurationChange")]
        [EnumMember()]
        ConfigurationChange = 2,

        [Description("Error")]
        [EnumMember()]
        Error = 3,

        [Description("Stream")]
        [EnumMember()]
        Stream = 4,

        [Description("KeyEvent")]
        [EnumMember()]
        KeyEvent = 5,

        [Description("DCIPrecheckEvent")]
        [EnumMember()]
        DCIPrecheckEvent = 6,
    }
}
