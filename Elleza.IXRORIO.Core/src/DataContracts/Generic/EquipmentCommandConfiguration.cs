using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Class is used to pass the command configuration
    /// of a single equipment
    /// </summary>
    [Serializable]
    [DataContract]
    public class EquipmentCommandConfiguration
    {
        /// <summary>
        /// Gets or sets the equipment id.
        /// </summary>
        /// <value>
        /// The equipment id.
        /// </value>
        [DataMember]
        public int EquipmentId { get; set; }

        /// <summary>
        /// Gets or sets the name of the equipment.
        /// </summary>
        /// <value>
        /// The name of the equipment.
        /// </value>
        [DataMember]
        public string EquipmentName { get; set; }

        /// <summary>
        /// Gets or sets the start up.
        /// </summary>
        /// <value>
        /// The start up.
        /// </value>
        [DataMember]
        public string StartUp { get; set; }

        /// <summary>
        /// Gets or sets the license.
        /// </summary>
        /// <value>
        /// The license.
        /// </value>
        [DataMember]
        public EquipmentLicense License { get; set; }

        /// <summary>
        /// Gets or sets the expressions.
        /// </summary>
        /// <value>
        /// The expressions.
        /// </value>
        [DataMember]
        public List<Expression> Expressions { get; set; }

        /// <summary>
        /// Gets or sets the equipment communications.
        /// </summary>
        /// <value>
        /// The equipment communications.
        /// </value>
        [DataMember]
        public List<EquipmentCommunication> EquipmentCommunications { get; set; }


        /// <summary>
        /// Gets or sets the equipment communication settings.
        /// </summary>
        /// <value>
        /// The equipment communication settings.
        /// </value>
        [DataMember]
        public List<EquipmentCommunicationSetting> EquipmentCommunicationSettings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EquipmentCommandConfiguration"/> class.
        /// </summary>
        public EquipmentCommandConfiguration()
        {
            // These lists start empty so code that builds the object can Add without null checks.
            // DataContractSerializer does not run this constructor, so a deserialized instance
            // whose payload lacks a list member gets null for it.
            this.Expressions = new List<Expression>();
            this.EquipmentCommunications = new List<EquipmentCommunication>();
            this.EquipmentCommunicationSettings = new List<EquipmentCommunicationSetting>();
        }
    }
}
