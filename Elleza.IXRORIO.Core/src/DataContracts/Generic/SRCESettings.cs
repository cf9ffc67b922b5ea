/*
 * Holds SRCE I/O settings as a tree: standard and extended inputs share the InputSettings type,
 * which lists digital and analog inputs, beside standard digital outputs and digital and analog
 * custom variables. Both constructors fill every list and child object, so a new SRCESettings has
 * no null members at any level. DataContractSerializer does not run constructors, so a
 * deserialized tree can hold nulls where members were absent. Order numbers fix the element order
 * within each class.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class SRCESettings
    {
        public SRCESettings()
        {
            SRCEStandardInputSettings = new InputSettings();
            SRCEStandardDigitalOutputSettings = new List<SRCEDigitalOutput>();
            // Extended inputs get a separate InputSettings instance from standard inputs, so edits
            // to one never touch the other.
            SRCEExtendedInputSettings = new InputSettings();
            SRCEDigitalCustomVariableSettings = new List<SRCEDigitalCustomVariable>();
            SRCEAnalogCustomVariableSettings = new List<SRCEAnalogCustomVariable>();
        }

        #region StandardInput

        /// <summary>
        /// Order values 1 through 5 set the element order in the serialized form; changing them
        /// changes the wire layout.
        /// </summary>
        [DataMember(Order = 1)]
        public InputSettings SRCEStandardInputSettings { get; set; }

        #endregion

        #region StandardOutput

        [DataMember(Order = 2)]
        public List<SRCEDigitalOutput> SRCEStandardDigitalOutputSettings { get; set; }

        #endregion

        #region ExtededInput

        [DataMember(Order = 3)]
        public InputSettings SRCEExtendedInputSettings { get; set; }

        #endregion

        #region Custom Variables

        [DataMember(Order = 4)]
        public List<SRCEDigitalCustomVariable> SRCEDigitalCustomVariableSettings { get; set; }

        [DataMember(Order = 5)]
        public List<SRCEAnalogCustomVariable> SRCEAnalogCustomVariableSettings { get; set; }


        #endregion

    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class InputSettings
    {
        public InputSettings()
        {
            SRCEDigitalInputs = new List<SRCEDigitalInput>();
            SRCEAnalogInputs = new List<SRCEAnalogInput>();
        }

        [DataMember(Order = 1)]
        public List<SRCEDigitalInput> SRCEDigitalInputs { get; set; }
        [DataMember(Order = 2)]
        public List<SRCEAnalogInput> SRCEAnalogInputs { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class SRCEDigitalInput
    {
        [DataMember(Order = 1)]
        public string Input { get; set; }
        [DataMember(Order = 2)]
        public string SRCEAddress { get; set; }
        [DataMember(Order = 3)]
        public string StartupFunctionAddress { get; set; }
        [DataMember(Order = 4)]
        public string StartupAlternatingTimerAddress { get; set; }
        [DataMember(Order = 5)]
        public string Function { get; set; }
        /// <summary>
        /// Delay is a plain int with no unit or range checked here.
        /// </summary>
        [DataMember(Order = 6)]
        public int Delay { get; set; }
    }
    [Serializable]
    [DataContract(Namespace = "")]
    public class SRCEAnalogInput
    {
        [DataMember(Order = 1)]
        public string Input { get; set; }
        [DataMember(Order = 2)]
        public string SRCEAddress { get; set; }
        [DataMember(Order = 3)]
        public string InputType { get; set; }
        [DataMember(Order = 4)]
        public double SRMin { get; set; }
        [DataMember(Order = 5)]
        public double SRMax { get; set; }

    }
    [Serializable]
    [DataContract(Namespace = "")]
    public class SRCEDigitalOutput
    {
        [DataMember(Order = 1)]
        public string Output { get; set; }
        [DataMember(Order = 2)]
        public string SRCEAddress { get; set; }

    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class SRCEDigitalCustomVariable
    {
        /// <summary>
        /// Mirrors ModbusTCPDigitalCustomVariable with SRCEAddress in place of ModbusTCPAddress.
        /// </summary>
        [DataMember(Order = 1)]
        public int VariableId { get; set; }

        [DataMember(Order = 2)]
        public string SRCEAddress { get; set; }

        [DataMember(Order = 3)]
        public string ReadFunction { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class SRCEAnalogCustomVariable : AModbusAnalogCustomVariable
    {        
        /// <summary>
        /// Like ModbusTCPAnalogCustomVariable, this adds only its address to
        /// AModbusAnalogCustomVariable; base members are serialized before it.
        /// </summary>
        [DataMember(Order = 2)]
        public string SRCEAddress { get; set; }
      
    }
}
