/*
 * Event kinds 0 to 19 exposed as a data contract. With DataContract on the enum and EnumMember on
 * each member, DataContractSerializer writes a member by its name, so renaming a member changes
 * serialized output even though its number stays the same. Description attributes carry the names
 * as display text.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// Under DataContract, a member lacking EnumMember cannot be serialized, so each added member
    /// needs the attribute too.
    /// </summary>
    [DataContract]
    public enum DCIEventType
    {
        /// <summary>
        /// Serialized as NONE, while its Description reads None in mixed case.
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

        [Description("Request")]
        [EnumMember()]
        Request = 7,

        [Description("General")]
        [EnumMember()]
        General = 8,

        [Description("Data")]
        [EnumMember()]
        Data = 9,

        [Description("Notification")]
        [EnumMember()]
        Notification = 10,

        [Description("Playback")]
        [EnumMember()]
        Playback = 11,

        [Description("Program")]
        [EnumMember()]
        Program = 12,

        [Description("ProgramUpload")]
        [EnumMember()]
        ProgramUpload = 13,

        [Description("KeyEventList")]
        [EnumMember()]
        KeyEventList = 14,

        [Description("Data_Exchange")]
        [EnumMember()]
        Data_Exchange = 15,

        [Description("AssociatedId")]
        [EnumMember()]
        AssociatedId = 16,

        [Description("MIN")]
        [EnumMember()]
        MIN = 17,

        [Description("Interpretation")]
        [EnumMember()]
        Interpretation = 18,

        [Description("DCIMessageToUpload")]
        [EnumMember()]
        DCIMessageToUpload = 19,
    }
}
