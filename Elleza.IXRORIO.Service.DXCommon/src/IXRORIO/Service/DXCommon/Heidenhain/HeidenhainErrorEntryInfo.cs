using System;

namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{
    /// <summary>
    /// One error, warning or info message read from the controller; only NumberAsText and Text are
    /// used to build the alarm values, and entries with an empty NumberAsText are not treated as
    /// alarms.
    /// </summary>
    public class HeidenhainErrorEntryInfo
    {
        /// <summary>
        /// Gets or sets action information.
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// Gets or sets cause information.
        /// </summary>
        public string Cause { get; set; }

        /// <summary>
        /// Gets or sets channel number.
        /// </summary>
        public int Channel { get; set; }

        /// <summary>
        /// Gets or sets error class.
        /// </summary>
        public string Class { get; set; }

        /// <summary>
        /// Gets or sets error description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets message group name.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Gets or sets error, warning or info message handle.
        /// </summary>
        public int Handle { get; set; }

        /// <summary>
        /// Gets or sets message internals.
        /// </summary>
        public string Internals { get; set; }

        /// <summary>
        /// Gets or sets location information.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets error number.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets error number as string.
        /// </summary>
        public string NumberAsText { get; set; }

        /// <summary>
        /// Gets or sets error text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets error timestamp.
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }
}
