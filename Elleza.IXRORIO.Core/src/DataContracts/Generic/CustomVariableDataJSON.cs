using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Class is used to hold custom variable JSON
    /// used in dataentry Custom Variable view.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class CustomVariableDataJSON
    {
        /// <summary>
        /// Gets or sets the custom variable identifier.
        /// </summary>
        /// <value>
        /// The custom variable identifier.
        /// </value>
        public int CustomVariableId { get; set; }

        /// <summary>
        /// Gets or sets the equipment identifier.
        /// </summary>
        /// <value>
        /// The equipment identifier.
        /// </value>
        public int EquipmentId { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        /// <value>
        /// The time stamp.
        /// </value>
        [DataMember]
        public string TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the indicator.
        /// </summary>
        /// <value>
        /// The indicator.
        /// </value>
        [DataMember]
        public string Indicator { get; set; }

        /// <summary>
        /// Gets or sets the indicator background color.
        /// </summary>
        /// <value>
        /// The indicator background color.
        /// </value>
        [DataMember]
        public string IndicatorBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the indicator foreground color.
        /// </summary>
        /// <value>
        /// The indicator foreground color.
        /// </value>
        [DataMember]
        public string IndicatorForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        /// <value>
        /// The name of the variable.
        /// </value>
        [DataMember]
        public string VariableName { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        [DataMember]
        public string VariableDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember]
        public string VariableDescription { get; set; }
    }
}
