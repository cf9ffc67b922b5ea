/*
 * Reads and writes Modbus TCP values for one piece of equipment. The constructor finds the
 * equipment id, loads the ModbusTCPProperties XML setting into ModbusTCPSettings, and builds a
 * table of read-function codes keyed by their description text. It then turns each configured
 * analog and digital custom variable into a ModbusTCPVariableInfos entry holding address, read
 * function and data type. RequestValue opens a ModbusTCPBroker, finds the entry by enum name or
 * custom variable name, and performs one read that it converts or scales into a string. Send
 * parses a write command, performs one write and always closes afterwards. Close disposes the
 * broker, and Open creates a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common;
using Elleza.DX.Service.Communication;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXCommon.Helper;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Service.DXService.Communication.Helper;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXCommon.Modbus;
using CustomVariable = Elleza.IXRORIO.Service.DXDB.Entities.CustomVariable;
using Equipment = Elleza.IXRORIO.Core.DataContracts.Tenants.Equipment;
using Constants = Elleza.IXRORIO.Service.DXCommon.Constants;
using EquipmentCommunicationSetting = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCommunicationSetting;
using Elleza.IXRORIO.Service.DXCommon.Modbus.Data;
namespace Elleza.IXRORIO.Service.DXService.Communication.ModbusTCP
{
    public class ModbusTCPManager : ACommObjectManager
    {
        private string           m_sHost;
        /// <summary>
        /// Kept as text and handed to the broker unparsed on each Open.
        /// </summary>
        private string           m_sPort;
        /// <summary>
        /// Stays 0 when no id is given and none can be found or parsed.
        /// </summary>
        private int              m_equipmentId               = 0;
        private bool             m_bDisposed                 = false;
        private EquipmentCommunicationSetting m_communicationSetting
                                                             = null;
        private CommunicationDB  m_communicationDB           = null;
        private ModbusTCPBroker  m_modbusTCPBroker           = null;
        private ModbusTCPSettings m_modbusTCPSettings        = null;
        /// <summary>
        /// One entry per configured custom variable, filled by loadCustomVariableInfos and searched
        /// by RequestValue.
        /// </summary>
        private List<ModbusTCPVariableInfos> m_variableInfos = null;
        private List<CustomVariable> m_custVars              = null;
        /// <summary>
        /// Pairs each ReadFunctionTypes code with its description text, so configured function
        /// names can be turned into enum values.
        /// </summary>
        private List<FunctionValues> m_readFunctionList      = null;

        /// <summary>
        ///  Enum-type for the manager.
        /// </summary>
        public override Type EnumType
        {
            get { return typeof(ModbusTCPVariable); }
        }

        /// <summary>
        /// VPLCCommunicationProvider type coresponding to the manager
        /// </summary>

        public override VPLCCommunicationProvider CommunicationProvider => VPLCCommunicationProvider.ModbusTCP; 

        public ModbusTCPSettings Settings
        {
            get { return m_modbusTCPSettings;  }
            set { m_modbusTCPSettings = value; }
        }

        public List<CustomVariable> CustVars
        {
            get { return m_custVars;  }
            set { m_custVars = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusTCPManager"/> class.
        /// </summary>
        /// <param name="p_sCommandName">The p_s command name.</param>
        /// <param name="p_sCommandGuid">The p_s command guid.</param>
        /// <param name="p_equipmentId">The equipment id.</param>
        public ModbusTCPManager(string p_sCommandName, string p_sCommandGuid, string p_equipmentId)
                                : base(p_sCommandName, p_sCommandGuid, 0)
        {
            // The database access object and the entry list have to exist before initialize, which
            // uses both.
            m_communicationDB    = new CommunicationDB();
            m_variableInfos      = new List<ModbusTCPVariableInfos>();
            initialize(p_sCommandName, p_equipmentId);
        }

        public ModbusTCPManager()
        {
        }

        private void initialize(string p_sCommandName, string p_equipmentId)
        {
            // Without an explicit id, the equipment is found by a case-insensitive name match, and
            // "0" is used when nothing matches.
            if (String.IsNullOrEmpty(p_equipmentId))
            {
                Equipment equipment = new SQLiteSync().GetAllEquipmentsFromTenantDB().Find(t => t.EquipmentName.ToLower() == p_sCommandName.ToLower());
                p_equipmentId       = equipment?.EquipmentId.ToString()??"0";
            }
            // A non-numeric id leaves m_equipmentId at 0.
            int.TryParse(p_equipmentId, out m_equipmentId);
            Role  = VPLCCommunicationProviderRole.Source;
            List<EquipmentCommunicationSetting> settings = 
                            m_communicationDB.GetEquipmentCommunicationSettings(VPLCCommunicationProviderRole.Source.ToString(), 
                                                                                CommunicationProvider.ToString(), 
                                                                                m_equipmentId);
            if (settings != null && settings.Count > 0)
            {
                // The first setting whose name matches ModbusTCPProperties regardless of case is
                // chosen; any other settings are ignored.
                m_communicationSetting = settings.FirstOrDefault(x => x.settingName.ToUpperInvariant().Equals(EquipmentCommunicationSettingNames.ModbusTCPProperties.ToString().ToUpperInvariant()));
            }
            if (m_communicationSetting != null)
            {
                Settings = m_communicationSetting.settingValue.FromXml<ModbusTCPSettings>();
            }
            else
            {
                // Without a stored setting, defaults are used so the variable lists below can
                // still be read.
                Settings = new ModbusTCPSettings();
            }
            // This table is needed before loadCustomVariableInfos, which looks up read functions
            // in it.
            loadReadFunctionValues();
            if (Settings.ModbusTCPAnalogCustomVariableSettings.Count > 0 || Settings.ModbusTCPDigitalCustomVariableSettings.Count > 0)
            {
                loadCustomVariableInfos();
            }
            else
            {
                CustVars              = new List<CustomVariable>();
            }
            this.ConnectionState = VPLCCommunicationState.Closed;
            // The connection starts closed and is not kept open between requests.
            KeepOpen             = false;
        }

        private void loadReadFunctionValues()
        {
            m_readFunctionList = new List<FunctionValues>();
            foreach (ReadFunctionTypes readType in Enum.GetValues(typeof(ReadFunctionTypes)))
            {
               // The description text is what the settings store, and the numeric code is what the
               // broker uses.
               m_readFunctionList.Add( new FunctionValues() { FunctionUShort = (ushort)readType, FunctionString = readType.GetDescription()});
            }
        }

        private void loadCustomVariableInfos()
        {
            // Only custom variables with type id 8 are kept; names for the entries below are
            // resolved from this list.
            CustVars = new CustomVariableDB().GetAllCustomVariables().Where( x => x.customVariableTypeId == 8).ToList();

            foreach (var item in Settings.ModbusTCPAnalogCustomVariableSettings)
            {
                ModbusDataType type;
                // An unknown ReadFunction text resolves to the default ushort 0, and an unknown
                // DataType text falls back to Int.
                m_variableInfos.Add(new ModbusTCPVariableInfos()
                {
                    AnalogOrDigital  = Constants.ANALOG,
                    InputName        = CustVars.Where(x => x.customVariableId == item.VariableId).Select(x => x.customVariableName).FirstOrDefault(),
                    Address          = item.ModbusTCPAddress,
					ReadFunctionType = (ReadFunctionTypes)m_readFunctionList.Where(x => x.FunctionString.Equals(item.ReadFunction)).Select(x => x.FunctionUShort).FirstOrDefault(),
					DataType         = Enum.TryParse(item.DataType, out type) ? type : ModbusDataType.Int
                });
            }

            foreach (var item in Settings.ModbusTCPDigitalCustomVariableSettings)
            {
                // Digital entries are always read as single bits, whatever data type is
                // configured.
                m_variableInfos.Add(new ModbusTCPVariableInfos()
                {
                    AnalogOrDigital  = Constants.DIGITAL,
                    InputName        = CustVars.Where(x => x.customVariableId == item.VariableId).Select(x => x.customVariableName).FirstOrDefault(),
                    Address          = item.ModbusTCPAddress,
                    ReadFunctionType = (ReadFunctionTypes)m_readFunctionList.Where(x => x.FunctionString.Equals(item.ReadFunction)).Select(x => x.FunctionUShort).FirstOrDefault(),
                    DataType         = ModbusDataType.Bit
                });
            }
        }

        public override void Close()
        {
            // The broker is disposed and dropped, so the next Open creates a fresh one.
            if (m_modbusTCPBroker != null)
            {
                m_modbusTCPBroker.Close();
                m_modbusTCPBroker.Dispose();
                m_modbusTCPBroker = null;

            }
            // Set even when no broker existed, so Close can be called at any time.
            ConnectionState = VPLCCommunicationState.Closed;
        }

        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            foreach (var cString in p_lstSettingsDict)
            {
                // Keys are lowercased before comparing, so "Host" and "HOST" both match; other
                // keys are ignored.
                if (cString.Key.ToLower().Equals("host"))
                {
                    m_sHost = cString.Value;
                }
                else if (cString.Key.ToLower().Equals("port"))
                {
                    m_sPort = cString.Value;
                }
            }
        }

        public override void Open()
        {
            // Only a Closed state triggers a connect; any other state skips the whole block.
            if (this.ConnectionState == VPLCCommunicationState.Closed)
            {
                if (m_modbusTCPBroker == null)
                {
                    m_modbusTCPBroker = new ModbusTCPBroker();
                }
                // Host and port are reloaded on every open, so settings changed since the last
                // open take effect.
                m_modbusTCPBroker.LoadConnectionSettings(m_sHost, m_sPort);
                m_modbusTCPBroker.Open();
                if (m_modbusTCPBroker.IsOpen)
                {
                    this.ConnectionState = VPLCCommunicationState.Opened;
                }
                else
                {
                    // The state stays Closed, and RequestValue checks this flag right after
                    // calling Open.
                    ConnectionFail = true;
                }
            }

        }


        /// <summary>
        /// The connection is left open after a read; it is closed by Close, Send or Dispose.
        /// </summary>
        public override string RequestValue(CVPLCVariable p_oVariable, int p_nTimeout)
        {
                Open();
                if (ConnectionFail)
                    return String.Empty;
            
                ModbusTCPVariable type = 0;
                // Enum names match after lowercasing and trimming the requested name.
                foreach (ModbusTCPVariable enumpTemp in Enum.GetValues(typeof(ModbusTCPVariable)).Cast<ModbusTCPVariable>().Where( enumpTemp =>
                    p_oVariable.VariableName.ToLower().Trim().Equals(enumpTemp.ToString().ToLower()) ))
                {
                    type = enumpTemp;
                    break;
                }

                ModbusTCPVariableInfos returnVal;
                if (type == 0)
                {
                    // Custom variable names are matched exactly: case-sensitive and untrimmed.
                    returnVal = m_variableInfos.Where(x => p_oVariable.VariableName.Equals(x.InputName)).FirstOrDefault();
                    if (returnVal == null)
                    {
                        DXLogger.Equipment("Modbus TCP Function not supported: " + p_oVariable.GetFormattedVariable(), m_equipmentId, LogHelper.EquipmentAppenderType.Info, "", "");
                        return string.Empty;
                    }
                }
                else
                {
                    switch (type)
                    {
                        case ModbusTCPVariable.send_coil:
                        // Write variables are not read; the variable's send format is returned in
                        // place of a value.
                        case ModbusTCPVariable.send_register: { return p_oVariable.GetSendFormat(); }
                    }
                    returnVal = m_variableInfos.Where(x => x.Variable == type).FirstOrDefault();
                    if (returnVal == null)
                    {
                        return string.Empty;
                    }
                }
                
                // An entry whose function text matched nothing ends up here and is logged instead
                // of read.
                if (returnVal.ReadFunctionType == ReadFunctionTypes.NONE)
                {
                    DXLogger.Equipment("Read Function Type cannot be NONE for: " + returnVal.InputName, m_equipmentId, LogHelper.EquipmentAppenderType.Info, "", "");
                    return string.Empty;
                }

                ModbusTCPFunction func = new ModbusTCPFunction { Address = returnVal.Address, ReadFunction = returnVal.ReadFunctionType };
                // A single read is sent; its result is written into func, which the code below
                // reads back.
                var resultMessages = m_modbusTCPBroker.PerformReads(new List<ModbusTCPFunction> { func });

                // A result reporting ERROR, or a null result, gives an empty string.
                if (resultMessages != null && !resultMessages.Contains("ERROR"))
                {
                  
                    if (returnVal.DataType == ModbusDataType.Float)
                    {
                        double calculatedDouble;
                        // Float values come from the byte-swapped 32-bit register text and are
                        // then scaled; text that fails to parse falls through to the empty string.
                        if (Double.TryParse(func.RegisterValue32BitFloatByteSwap, out calculatedDouble))
                        {
                            return GetScaledValue(returnVal.InputName, calculatedDouble);
                        }

                    }
                    else
                    {
                        return DXCommon.Helper.SRCHelper.GetValueForDataType(func, returnVal.DataType);
                    }
                }
            return string.Empty;
            
        }


        public override void Send(string p_sStringToSend)
        {
            // Null, empty and whitespace-only commands are ignored without opening a connection.
            if (string.IsNullOrEmpty(p_sStringToSend))
            {
                return;
            }
            if (p_sStringToSend.Trim().Length == 0)
            {
                return;
            }

            try
            {
                Open();
                string variableName       = string.Empty;
                List<string> parameters   = new List<string>();
                CVPLCVariable.GetVariableAndParameters(p_sStringToSend, ref variableName, parameters);
                // The provider prefix is stripped so that "ModbusTCP.send_register" matches
                // the bare enum name.
                variableName              = variableName.Replace(CommunicationProvider.ToString() + ".", string.Empty);

                ModbusTCPVariable type = 0;
                foreach (var enumpTemp in Enum.GetValues(typeof(ModbusTCPVariable)).Cast<ModbusTCPVariable>())
                {
                    if (variableName.ToLower().Trim().Equals(enumpTemp.ToString().ToLower()))
                    {
                        type = enumpTemp;
                        break;
                    }
                }

                if (type == 0)
                {
                    throw new CParameterException("The send string '" + p_sStringToSend + "' is not supported. Ensure you are using a supported variable.");
                }
                else if (parameters == null || parameters.Count != 2)
                {
                    throw new CParameterException(string.Format("The variable '{0}' requires 2 parameters", type.ToString()));
                }

                // The value has to be a whole number in 0–65535; anything else makes Convert
                // throw, and the error is logged below.
                ModbusTCPFunction func = PrepareSendFunction(type, parameters[0], Convert.ToUInt16(parameters[1]));
                m_modbusTCPBroker.PerformWrites(new List<ModbusTCPFunction> { func });
               
            }
            catch (Exception exSend)
            {
               
                    // Every failure, including an unsupported variable or a wrong parameter count,
                    // is logged at Info and not passed on to the caller.
                    DXLogger.Equipment(exSend, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, "");
            }
            finally
            {
                // The connection is closed after every send, whether or not it succeeded.
                Close();
            }
        }

        /// <summary>
        /// Adds the custom variable names to the base list so they can be used in expressions,
        /// skipping names already present.
        /// </summary>
        protected override List<string> variableNamesForExpressions()
        {
            List<string> retVal = base.variableNamesForExpressions();
            foreach (ModbusTCPVariableInfos inputName in m_variableInfos)
            {
                if (!retVal.Contains(inputName.InputName))
                {
                    retVal.Add(inputName.InputName);
                }
            }
            return retVal;
        }

        /// <summary>
        /// The function which scales the value from the custom variable.
        /// </summary>
        public string GetScaledValue(string p_variableName, double p_value)
        {
            // An empty or null result means no scaling is configured for this variable.
            string returnValue = Helper.SRCHelper.GetScaledValueCustomVariable(p_variableName, p_value, CustVars, Settings.ModbusTCPAnalogCustomVariableSettings);
            if(!string.IsNullOrEmpty(returnValue))
            {
                return returnValue;
            }
            DXLogger.Equipment("No scaling configuration available for " + p_variableName + ".", m_equipmentId, LogHelper.EquipmentAppenderType.Error, "", "");
            // The unscaled number is returned so the read still produces a value.
            return p_value.ToString();

        }

        /// <summary>
        /// Only send_register and send_coil build a function; any other variable returns null.
        /// </summary>
        public ModbusTCPFunction PrepareSendFunction(ModbusTCPVariable p_enumSendVar, string p_paramAddress, ushort p_paramValue)
        {
            ModbusTCPFunction func = null;
            switch (p_enumSendVar)
            {
                case ModbusTCPVariable.send_register:
                    {
                        func = new ModbusTCPFunction()
                        {
                            WriteFunction      = WriteFunctionTypes.WriteRegister,
                            RegisterValue      = p_paramValue,
                            Address            = p_paramAddress
                        };

                        break;
                    }
                case ModbusTCPVariable.send_coil:
                    {
                        func = new ModbusTCPFunction()
                        {
                            WriteFunction  = WriteFunctionTypes.WriteCoil,
                            CoilValue       = p_paramValue == 1 ? true : false,
                            Address        = p_paramAddress
                        };

                        break;
                    }
            }

            return func;

        }

        protected override void Dispose(bool p_bDisposing)
        {

            // Later calls return at once, so shutdown runs at most once.
            if (this.m_bDisposed) return;
            if (p_bDisposing)
            {
                try
                {
                    base.Stop();
                    base.releaseEvents();
                    this.Close();
                }
                catch
                {
                }
            }
            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }

    }
}
