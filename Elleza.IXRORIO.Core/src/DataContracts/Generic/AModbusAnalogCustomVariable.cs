using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Ordered members start at 1, then 3. Order 2 is not used here.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public abstract class AModbusAnalogCustomVariable
    {
        /// <summary>
        /// Gets or sets the variable identifier.
        /// </summary>
        /// <value>
        /// The variable identifier.
        /// </value>
        [DataMember(Order = 1)]
        public int VariableId { get; set; }

        /// <summary>
        /// Gets or sets the sm minimum.
        /// </summary>
        /// <value>
        /// The sm minimum.
        /// </value>
        [DataMember(Order = 3)]
        public double SRMin { get; set; }

        /// <summary>
        /// Gets or sets the sm maximum.
        /// </summary>
        /// <value>
        /// The sm maximum.
        /// </value>
        [DataMember(Order = 4)]
        public double SRMax { get; set; }

        /// <summary>
        /// Gets or sets the i minimum.
        /// </summary>
        /// <value>
        /// The i minimum.
        /// </value>
        [DataMember(Order = 5)]
        public double IRMin { get; set; }

        /// <summary>
        /// Gets or sets the i maximum.
        /// </summary>
        /// <value>
        /// The i maximum.
        /// </value>
        [DataMember(Order = 6)]
        public double IRMax { get; set; }

        /// <summary>
        /// Gets or sets the read function.
        /// </summary>
        /// <value>
        /// The read function.
        /// </value>
        [DataMember(Order = 7)]
        public string ReadFunction { get; set; }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>
        /// The type of the data.
        /// </value>
        [DataMember(Order = 8)]
        public string DataType { get; set; }
    }
}
