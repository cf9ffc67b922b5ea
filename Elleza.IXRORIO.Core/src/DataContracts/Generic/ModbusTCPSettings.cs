/*
 * Holds the Modbus TCP custom variable settings as two lists, digital and analog. The constructor
 * starts both lists empty, but DataContractSerializer creates objects without calling
 * constructors, so a deserialized instance can hold null lists when those members are absent.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ModbusTCPSettings
    {
        public ModbusTCPSettings()
        {
            ModbusTCPDigitalCustomVariableSettings = new List<ModbusTCPDigitalCustomVariable>();
            ModbusTCPAnalogCustomVariableSettings = new List<ModbusTCPAnalogCustomVariable>();
        }

        #region Custom Variables

        [DataMember(Order = 1)]
        public List<ModbusTCPDigitalCustomVariable> ModbusTCPDigitalCustomVariableSettings { get; set; }

        [DataMember(Order = 2)]
        public List<ModbusTCPAnalogCustomVariable> ModbusTCPAnalogCustomVariableSettings { get; set; }


        #endregion

    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class ModbusTCPDigitalCustomVariable
    {
        [DataMember(Order = 1)]
        public int VariableId { get; set; }

        [DataMember(Order = 2)]
        public string ModbusTCPAddress { get; set; }

        [DataMember(Order = 3)]
        public string ReadFunction { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class ModbusTCPAnalogCustomVariable : AModbusAnalogCustomVariable
    {
        /// <summary>
        /// Declares only ModbusTCPAddress on top of the base type; DataContractSerializer writes
        /// base-class members before this one, with Order applying within each class.
        /// </summary>
        [DataMember(Order = 2)]
        public string ModbusTCPAddress { get; set; }

    }
}
