/*
 * Connects a source equipment to an SRC unit over Modbus TCP. It turns variable names into
 * register reads and send strings into register or coil writes. Construction resolves the
 * equipment id, loads the stored SRCE settings XML and builds a table of variable descriptors
 * (address, read function, data type, standard or extended, analog or digital), plus descriptors
 * for configured custom variables. Start opens a short session that writes the configured digital
 * input modes, reads version, type and modes back into the equipment log, then closes. BeforePoll
 * checks the RUN switch and raises a heartbeat flag that AfterPoll clears, and RequestValue reads
 * one variable, relying on the ConnectionFail state BeforePoll leaves.
 */
using log4net;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.Helper;
using Elleza.IXRORIO.Service.DXCommon.Modbus;
using Elleza.IXRORIO.Service.DXCommon.Modbus.Data;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using System;
using System.Collections.Generic;
using System.Linq;
using Constants = Elleza.IXRORIO.Service.DXCommon.Constants;

namespace Elleza.IXRORIO.Service.DXService.Communication.SRCE
{
    /// <summary>
    /// Keeps at most one ModbusTCPBroker in m_modbusTCPBroker. Open creates it when missing, and
    /// Close disposes and drops it, so every open after a close starts a new broker with the
    /// current host and port. The descriptor list m_variableInfos is built once in the constructor
    /// and is only read afterwards. Its custom variable entries depend on the Settings present at
    /// that moment.
    /// </summary>
    public class SRCEManager : ACommObjectManager
    {
        /// <summary>
        /// Tags stored in SRCEVariableInfos.StandardOrExtended. The statistics loop, GetScaledValue
        /// and requestAndLogInitialSettings compare against them with exact, case-sensitive Equals,
        /// so entries must use these fields rather than literals with other casing.
        /// </summary>
        private static readonly string STANDARD = "standard";
        private static readonly string EXTENDED = "extended";
        /// <summary>
        /// Host and port are kept as the raw strings from LoadConnectionSettings and handed to the
        /// broker on every Open. They stay null until LoadConnectionSettings supplies them.
        /// </summary>
        private string m_sHost;
        private string m_sPort;
        /// <summary>
        /// Numeric equipment id that receives equipment log entries from the setup, scaling and
        /// unsupported-variable paths. It is 0 when no id was given and no equipment name matched,
        /// or when the id text does not parse.
        /// </summary>
        private int m_equipmentId;
        /// <summary>
        /// Set once by Dispose, so later calls return early without repeating Stop, event release
        /// and Close.
        /// </summary>
        private bool m_bDisposed;
        /// <summary>
        /// Stored settings row named SRCEProperties for this equipment. Null means no such row
        /// exists and a default SRCESettings is used instead.
        /// </summary>
        private EquipmentCommunicationSetting m_communicationSetting = null;
        private CommunicationDB m_communicationDB;
        /// <summary>
        /// Live Modbus TCP connection. It is null between Close and the next Open, so the methods
        /// that use it expect Open to have run first.
        /// </summary>
        private ModbusTCPBroker m_modbusTCPBroker;
        private SRCESettings m_srceSettings;
        /// <summary>
        /// Digital input mode codes 1 to 4 with their display names, used in both directions. Name
        /// to code when writing startup modes, and code to name when logging the modes read back.
        /// </summary>
        private List<FunctionValues> m_functionList;
        /// <summary>
        /// Descriptor for every readable variable. RequestValue looks entries up by SRCEVariable
        /// value or, for custom variables, by InputName.
        /// </summary>
        private List<SRCEVariableInfos> m_variableInfos;
        /// <summary>
        /// Custom variables with type id 7 loaded from the database. Used to turn custom variable
        /// ids into names and passed to the custom scaling helper; empty when no custom settings
        /// exist.
        /// </summary>
        private List<CustomVariable> m_custVars;
        /// <summary>
        /// One entry per ReadFunctionTypes member, pairing the member's description text with its
        /// numeric value. Custom variable settings name their read function by that text.
        /// </summary>
        private List<FunctionValues> m_readFunctionList;
        /// <summary>
        /// Reusable read of the RunMode discrete input. checkRunState sends this same object on
        /// each check and takes the result from its DiscreteInputValue.
        /// </summary>
        public ModbusTCPFunction m_checkRunFunction;

        public override Type EnumType => typeof(SRCEVariable);
        public override VPLCCommunicationProvider CommunicationProvider => VPLCCommunicationProvider.SRCE;
        /// <summary>
        /// Deserialized SRCE settings. Assigned in the constructor before the descriptors are
        /// built, because the custom variable entries and the analog scaling both read from it.
        /// </summary>
        public SRCESettings Settings { get => m_srceSettings; set => m_srceSettings = value; }
        public List<CustomVariable> CustVars { get => m_custVars; set => m_custVars = value; }


        /// <summary>
        /// Builds a working manager. The database helper must exist before initialize, which
        /// queries it for the communication settings. A null or empty p_equipmentId makes
        /// initialize look the equipment up by p_sCommandName.
        /// </summary>
        public SRCEManager(string p_sCommandName, string p_sCommandGuid, string p_equipmentId) : base(p_sCommandName, p_sCommandGuid, 0)
        {
            m_communicationDB = new CommunicationDB();
            initialize(p_sCommandName, p_equipmentId);
        }

        /// <summary>
        /// Runs none of the set-up, so the descriptor lists, Settings and the database helper stay
        /// null until assigned. Settings and CustVars can be set through their properties.
        /// </summary>
        public SRCEManager() {}

        /// <summary>
        /// Order matters here. Settings must be loaded before loadVariableInfos, which uses its
        /// custom variable lists to decide whether to build custom entries. m_readFunctionList must
        /// also exist by then, because custom entries translate their read function names through
        /// it.
        /// </summary>
        private void initialize(string p_sCommandName, string p_equipmentId)
        {
            // Created once here and reused by every checkRunState call, so the RunMode address is
            // resolved only at construction.
            m_checkRunFunction = new ModbusTCPFunction()
            {
                ReadFunction = ReadFunctionTypes.ReadDiscreteInputs,
                Address = SRCEAddress.RunMode.GetDescription()
            };

            // Without an id, the equipment is found by name, comparing both sides after ToLower,
            // so 'Pump1' matches 'PUMP1'. The first match wins, and no match gives the id text
            // '0'.
            if (string.IsNullOrEmpty(p_equipmentId))
            {
                var equipment = new SQLiteSync().GetAllEquipmentsFromTenantDB().Find(t=> t.EquipmentName.ToLower() == p_sCommandName.ToLower());
                p_equipmentId = equipment != null ? equipment.EquipmentId.ToString() : "0";
            }

            // TryParse leaves m_equipmentId at 0 when the text is not an integer, for example
            // '12a', so such input behaves like an unknown equipment.
            int.TryParse(p_equipmentId, out m_equipmentId);

            // Role is fixed to Source here, which is the condition Start checks before sending
            // startup settings.
            Role = VPLCCommunicationProviderRole.Source;
            // Settings are fetched for this equipment id under the Source role and this provider's
            // name. An empty or null list leaves m_communicationSetting null.
            var list = m_communicationDB.GetEquipmentCommunicationSettings((VPLCCommunicationProviderRole.Source).ToString(), CommunicationProvider.ToString(), m_equipmentId);
            if (list != null && list.Count > 0)
            {
                // Among the returned rows, only the one whose name equals SRCEProperties ignoring
                // case is used. If several match, the first one wins.
                m_communicationSetting = list.FirstOrDefault(x => x.settingName.ToUpperInvariant().Equals(EquipmentCommunicationSettingNames.SRCEProperties.ToString().ToUpperInvariant()));
            }

            if (m_communicationSetting != null)
            {
                // The row's settingValue holds the SRCESettings as XML.
                Settings = m_communicationSetting.settingValue.FromXml<SRCESettings>();
            }
            else
            {
                this.Settings = new SRCESettings();
            }


            loadFunctionValues();
            loadReadFunctionValues();

            loadVariableInfos();

            // A new manager starts Closed, so the Closed check in Open lets the first call
            // actually connect.
            ConnectionState = VPLCCommunicationState.Closed;

            KeepOpen = false;
        }


        /// <summary>
        /// Codes written to and read from each digital input's startup function register. Code 2 is
        /// the only one handled specially: setDigitalInputStartupValues writes an extra timer
        /// register for it, and requestDigitalInputSettings reads that timer back.
        /// </summary>
        private void loadFunctionValues()
        {
            m_functionList = new List<FunctionValues>()
            {
               new FunctionValues()
               {
                   FunctionUShort = 1,
                   FunctionString = "Status without Alternating"
               },
               new FunctionValues()
               {
                   FunctionUShort = 2,
                   FunctionString = "Status with Alternating"
               },
               new FunctionValues()
               {
                   FunctionUShort = 3,
                   FunctionString = "Status with Latch"
               },
               new FunctionValues()
               {
                   FunctionUShort = 4,
                   FunctionString = "Counter"
               },
            };
        }

        /// <summary>
        /// Built from the enum, so every ReadFunctionTypes member, NONE included, gets an entry
        /// keyed by its description text.
        /// </summary>
        private void loadReadFunctionValues()
        {
            m_readFunctionList = new List<FunctionValues>();
            // Each boxed enum value is cast back so FunctionUShort gets the member's numeric value
            // and FunctionString its description.
            foreach (var itemn in Enum.GetValues(typeof(ReadFunctionTypes)))
            {
                var readValue = (ReadFunctionTypes)itemn;

                m_readFunctionList.Add(new FunctionValues()
                {
                    FunctionUShort = (ushort)readValue,
                    FunctionString = readValue.GetDescription()
                });
            }
        }

        /// <summary>
        /// Builds the table in a set order: the two status entries, standard digital, standard
        /// analog, extended digital, extended analog, then derived statistics and finally custom
        /// entries. Without custom settings the table ends with 98 entries: 2 status, 8 standard
        /// digital, 20 standard analog, 16 extended digital, 20 extended analog and 32 statistics.
        /// </summary>
        private void loadVariableInfos()
        {
            m_variableInfos = new List<SRCEVariableInfos>();

            // The two status entries have empty AnalogOrDigital and StandardOrExtended. In
            // RequestValue a successful Float read of them therefore skips scaling and returns
            // CheckConnectivityVariables instead.
            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = string.Empty,
                StandardOrExtended = string.Empty,
                Variable = SRCEVariable.Direction_Status,
                InputName = string.Empty,
                Address = SRCEAddress.Direction_Status.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = string.Empty,
                StandardOrExtended = string.Empty,
                Variable = SRCEVariable.Feedback_Status,
                InputName = string.Empty,
                Address = SRCEAddress.Feedback_Status.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            // These four calls must run before the statistics loop, which derives its entries from
            // the analog value entries they add.
            loadStandardDigitalInputVariableInfos();
            loadStandardAnalogInputVariableInfos();
            loadExtendedDigitalInputVariableInfos();
            loadExtendedAnalogInputVariableInfos();

            // Beside each analog value (AI_AD1 ... ex_AI_CH4) the unit keeps its min, max, average
            // and standard deviation (SRCEAddress AnalogInputAD1Min_Standard ...
            // AnalogInputCH4StdDev_Extended), read and scaled like the value itself.
            foreach (var valueInfo in m_variableInfos.Where(x => x.Variable.ToString().Contains("AI_")).ToList())
            {
                // The filter on 'AI_' picks exactly the eight value entries AI_AD1 to AI_AD4 and
                // ex_AI_CH1 to ex_AI_CH4, so 8 times 4 gives 32 new entries. ToList copies the
                // matches first, because enumerating m_variableInfos directly while Add runs would
                // throw InvalidOperationException.
                foreach (var statistic in new[] { "Min", "Max", "Avg", "StdDev" })
                {
                    // Names are built as text. For ex_AI_CH2 with Avg, the address name is
                    // AnalogInput + CH2 + Avg + _Extended and the variable name is ex_AI_CH2_avg.
                    // Enum.Parse throws ArgumentException when a built name is missing from
                    // SRCEAddress or SRCEVariable. Adding an analog value therefore needs matching
                    // members in both enums, or construction fails.
                    var address = (SRCEAddress)Enum.Parse(typeof(SRCEAddress), "AnalogInput" + valueInfo.Variable.ToString().Split('_').Last() + statistic + (valueInfo.StandardOrExtended.Equals(STANDARD) ? "_Standard" : "_Extended"));
                    m_variableInfos.Add(new SRCEVariableInfos
                    {
                        AnalogOrDigital = Constants.ANALOG,
                        StandardOrExtended = valueInfo.StandardOrExtended,
                        Variable = (SRCEVariable)Enum.Parse(typeof(SRCEVariable), valueInfo.Variable + "_" + statistic.ToLower()),
                        InputName = valueInfo.InputName,
                        Address = address.GetDescription(),
                        ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                        DataType = ModbusDataType.Float
                    });
                }
            }

            // Custom entries and CustVars are loaded only when at least one analog or digital
            // custom setting exists. Otherwise CustVars is set to an empty list rather than left
            // unassigned.
            if (Settings.SRCEAnalogCustomVariableSettings.Count > 0 || Settings.SRCEDigitalCustomVariableSettings.Count > 0)
            {
                loadCustomVariableInfos();
            }
            else
            {
                this.CustVars = new List<CustomVariable>();
            }
        }

        /// <summary>
        /// Appends one descriptor per custom setting, analog settings first and then digital. A
        /// custom entry gets no SRCEVariable. RequestValue finds it by InputName, which is the name
        /// of the loaded custom variable whose id equals VariableId, or null when none has that id.
        /// </summary>
        private void loadCustomVariableInfos()
        {
            this.CustVars = new CustomVariableDB().GetAllCustomVariables().Where(x => x.customVariableTypeId.Equals(7)).ToList();
            foreach (var item in Settings.SRCEAnalogCustomVariableSettings)
            {
                // If the DataType text is not a ModbusDataType name, TryParse leaves type at the
                // enum's zero value, and that value is stored in the entry.
                Enum.TryParse(item.DataType, out ModbusDataType type);
                // ReadFunctionType comes from matching the setting's ReadFunction text exactly,
                // with case, against the enum descriptions in m_readFunctionList.
                var variableInfos = new SRCEVariableInfos()
                {
                    AnalogOrDigital = Constants.ANALOG,
                    StandardOrExtended = string.Empty,
                    IsCustomVariable = true,
                    InputName = CustVars.Where(x => x.customVariableId.Equals(item.VariableId)).Select(x => x.customVariableName).FirstOrDefault(),
                    Address = item.SRCEAddress,
                    ReadFunctionType = (ReadFunctionTypes)m_readFunctionList.Where(x => x.FunctionString.Equals(item.ReadFunction)).Select(x => x.FunctionUShort).FirstOrDefault(),
                    DataType = type
                };
                m_variableInfos.Add(variableInfos);
            }

            // Digital custom entries always get DataType Bit, whatever DataType their settings
            // hold.
            foreach (var item in Settings.SRCEDigitalCustomVariableSettings)
            {
                var variableInfos = new SRCEVariableInfos()
                {
                    AnalogOrDigital = Constants.DIGITAL,
                    StandardOrExtended = string.Empty,
                    IsCustomVariable = true,
                    InputName = CustVars.Where(x => x.customVariableId.Equals(item.VariableId)).Select(x => x.customVariableName).FirstOrDefault(),
                    Address = item.SRCEAddress,
                    ReadFunctionType = (ReadFunctionTypes)m_readFunctionList.Where(x => x.FunctionString.Equals(item.ReadFunction)).Select(x => x.FunctionUShort).FirstOrDefault(),
                    DataType = ModbusDataType.Bit
                };
                m_variableInfos.Add(variableInfos);
            }
        }

        /// <summary>
        /// Each standard input 1 to 4 gets two entries. The DI entry has no startup addresses. The
        /// counter entry carries the input's startup function and alternating timer addresses.
        /// requestAndLogInitialSettings selects inputs by a non-empty StartupFunctionAddress, so
        /// only the counter entries represent an input there.
        /// </summary>
        private void loadStandardDigitalInputVariableInfos()
        {
            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.DI_1,
                InputName = "1",
                Address = SRCEAddress.DigitalInput1_Standard.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.counter_1,
                InputName = "1",
                Address = SRCEAddress.Counter1_Standard.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction1_Standard.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer1_Standard.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.DI_2,
                InputName = "2",
                Address = SRCEAddress.DigitalInput2_Standard.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.counter_2,
                InputName = "2",
                Address = SRCEAddress.Counter2_Standard.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction2_Standard.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer2_Standard.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.DI_3,
                InputName = "3",
                Address = SRCEAddress.DigitalInput3_Standard.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.counter_3,
                InputName = "3",
                Address = SRCEAddress.Counter3_Standard.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction3_Standard.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer3_Standard.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.DI_4,
                InputName = "4",
                Address = SRCEAddress.DigitalInput4_Standard.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.counter_4,
                InputName = "4",
                Address = SRCEAddress.Counter4_Standard.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction4_Standard.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer4_Standard.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });
        }

        /// <summary>
        /// Each of the four standard analog inputs gets five entries sharing one InputName: the AI
        /// value, then the scaled, direction, feedback and status values. All are tagged analog, so
        /// RequestValue passes each through GetScaledValue, which finds the scaling by that shared
        /// InputName in SRCEStandardInputSettings.
        /// </summary>
        private void loadStandardAnalogInputVariableInfos()
        {
            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AI_AD1,
                InputName = "AD1I 4 - 20 mA",
                Address = SRCEAddress.AnalogInputAD1_Standard.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD1I_4_20_mA_ScaledValue,
                InputName = "AD1I 4 - 20 mA",
                Address = SRCEAddress.AD1I_4_20_mA_ScaledValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD1I_4_20_mA_DirectionValue,
                InputName = "AD1I 4 - 20 mA",
                Address = SRCEAddress.AD1I_4_20_mA_DirectionValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD1I_4_20_mA_FeedbackValue,
                InputName = "AD1I 4 - 20 mA",
                Address = SRCEAddress.AD1I_4_20_mA_FeedbackValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD1I_4_20_mA_StatusValue,
                InputName = "AD1I 4 - 20 mA",
                Address = SRCEAddress.AD1I_4_20_mA_StatusValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AI_AD2,
                InputName = "AD2I 4 - 20 mA",
                Address = SRCEAddress.AnalogInputAD2_Standard.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD2I_4_20_mA_ScaledValue,
                InputName = "AD2I 4 - 20 mA",
                Address = SRCEAddress.AD2I_4_20_mA_ScaledValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD2I_4_20_mA_DirectionValue,
                InputName = "AD2I 4 - 20 mA",
                Address = SRCEAddress.AD2I_4_20_mA_DirectionValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD2I_4_20_mA_FeedbackValue,
                InputName = "AD2I 4 - 20 mA",
                Address = SRCEAddress.AD2I_4_20_mA_FeedbackValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD2I_4_20_mA_StatusValue,
                InputName = "AD2I 4 - 20 mA",
                Address = SRCEAddress.AD2I_4_20_mA_StatusValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AI_AD3,
                InputName = "AD3I 0 - 20 mA",
                Address = SRCEAddress.AnalogInputAD3_Standard.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD3I_0_20_mA_ScaledValue,
                InputName = "AD3I 0 - 20 mA",
                Address = SRCEAddress.AD3I_0_20_mA_ScaledValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD3I_0_20_mA_DirectionValue,
                InputName = "AD3I 0 - 20 mA",
                Address = SRCEAddress.AD3I_0_20_mA_DirectionValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD3I_0_20_mA_FeedbackValue,
                InputName = "AD3I 0 - 20 mA",
                Address = SRCEAddress.AD3I_0_20_mA_FeedbackValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD3I_0_20_mA_StatusValue,
                InputName = "AD3I 0 - 20 mA",
                Address = SRCEAddress.AD3I_0_20_mA_StatusValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AI_AD4,
                InputName = "AD4I 0 - 20 mA",
                Address = SRCEAddress.AnalogInputAD4_Standard.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD4I_0_20_mA_ScaledValue,
                InputName = "AD4I 0 - 20 mA",
                Address = SRCEAddress.AD4I_0_20_mA_ScaledValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD4I_0_20_mA_DirectionValue,
                InputName = "AD4I 0 - 20 mA",
                Address = SRCEAddress.AD4I_0_20_mA_DirectionValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD4I_0_20_mA_FeedbackValue,
                InputName = "AD4I 0 - 20 mA",
                Address = SRCEAddress.AD4I_0_20_mA_FeedbackValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = STANDARD,
                Variable = SRCEVariable.AD4I_0_20_mA_StatusValue,
                InputName = "AD4I 0 - 20 mA",
                Address = SRCEAddress.AD4I_0_20_mA_StatusValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });
        }

        /// <summary>
        /// Same DI and counter pattern as the standard digital inputs, but for eight inputs tagged
        /// EXTENDED.
        /// </summary>
        private void loadExtendedDigitalInputVariableInfos()
        {
            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_DI_1,
                InputName = "1",
                Address = SRCEAddress.DigitalInput1_Extended.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            // The extended counters ex_counter_1 to ex_counter_8 are paired with the startup
            // addresses of the extended inputs 1 to 8 and with the InputNames "1" to "8".
            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_counter_1,
                InputName = "1",
                Address = SRCEAddress.Counter1_Extended.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction1_Extended.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer1_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_DI_2,
                InputName = "2",
                Address = SRCEAddress.DigitalInput2_Extended.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_counter_2,
                InputName = "2",
                Address = SRCEAddress.Counter2_Extended.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction2_Extended.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer2_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_DI_3,
                InputName = "3",
                Address = SRCEAddress.DigitalInput3_Extended.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_counter_3,
                InputName = "3",
                Address = SRCEAddress.Counter3_Extended.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction3_Extended.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer3_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_DI_4,
                InputName = "4",
                Address = SRCEAddress.DigitalInput4_Extended.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_counter_4,
                InputName = "4",
                Address = SRCEAddress.Counter4_Extended.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction4_Extended.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer4_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_DI_5,
                InputName = "5",
                Address = SRCEAddress.DigitalInput5_Extended.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_counter_5,
                InputName = "5",
                Address = SRCEAddress.Counter5_Extended.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction5_Extended.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer5_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_DI_6,
                InputName = "6",
                Address = SRCEAddress.DigitalInput6_Extended.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_counter_6,
                InputName = "6",
                Address = SRCEAddress.Counter6_Extended.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction6_Extended.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer6_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_DI_7,
                InputName = "7",
                Address = SRCEAddress.DigitalInput7_Extended.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_counter_7,
                InputName = "7",
                Address = SRCEAddress.Counter7_Extended.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction7_Extended.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer7_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_DI_8,
                InputName = "8",
                Address = SRCEAddress.DigitalInput8_Extended.GetDescription(),
                StartupFunctionAddress = string.Empty,
                StartupAlternatingTimerAddress = string.Empty,
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.DIGITAL,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_counter_8,
                InputName = "8",
                Address = SRCEAddress.Counter8_Extended.GetDescription(),
                StartupFunctionAddress = SRCEAddress.GetAndSetFunction8_Extended.GetDescription(),
                StartupAlternatingTimerAddress = SRCEAddress.GetAndSetAlternatingTimer8_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Int
            });
        }

        /// <summary>
        /// Same five-entry pattern for the extended channels CH1 to CH4. Their scaling is looked up
        /// in SRCEExtendedInputSettings by the names 'CH1' to 'CH4'.
        /// </summary>
        private void loadExtendedAnalogInputVariableInfos()
        {
            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_AI_CH1,
                InputName = "CH1",
                Address = SRCEAddress.AnalogInputCH1_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH1_ScaledValue,
                InputName = "CH1",
                Address = SRCEAddress.CH1_ScaledValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH1_DirectionValue,
                InputName = "CH1",
                Address = SRCEAddress.CH1_DirectionValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH1_FeedbackValue,
                InputName = "CH1",
                Address = SRCEAddress.CH1_FeedbackValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH1_StatusValue,
                InputName = "CH1",
                Address = SRCEAddress.CH1_StatusValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_AI_CH2,
                InputName = "CH2",
                Address = SRCEAddress.AnalogInputCH2_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH2_ScaledValue,
                InputName = "CH2",
                Address = SRCEAddress.CH2_ScaledValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH2_DirectionValue,
                InputName = "CH2",
                Address = SRCEAddress.CH2_DirectionValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH2_FeedbackValue,
                InputName = "CH2",
                Address = SRCEAddress.CH2_FeedbackValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH2_StatusValue,
                InputName = "CH2",
                Address = SRCEAddress.CH2_StatusValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_AI_CH3,
                InputName = "CH3",
                Address = SRCEAddress.AnalogInputCH3_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH3_ScaledValue,
                InputName = "CH3",
                Address = SRCEAddress.CH3_ScaledValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH3_DirectionValue,
                InputName = "CH3",
                Address = SRCEAddress.CH3_DirectionValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH3_FeedbackValue,
                InputName = "CH3",
                Address = SRCEAddress.CH3_FeedbackValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH3_StatusValue,
                InputName = "CH3",
                Address = SRCEAddress.CH3_StatusValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.ex_AI_CH4,
                InputName = "CH4",
                Address = SRCEAddress.AnalogInputCH4_Extended.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH4_ScaledValue,
                InputName = "CH4",
                Address = SRCEAddress.CH4_ScaledValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH4_DirectionValue,
                InputName = "CH4",
                Address = SRCEAddress.CH4_DirectionValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH4_FeedbackValue,
                InputName = "CH4",
                Address = SRCEAddress.CH4_FeedbackValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });

            m_variableInfos.Add(new SRCEVariableInfos
            {
                AnalogOrDigital = Constants.ANALOG,
                StandardOrExtended = EXTENDED,
                Variable = SRCEVariable.CH4_StatusValue,
                InputName = "CH4",
                Address = SRCEAddress.CH4_StatusValue.GetDescription(),
                ReadFunctionType = ReadFunctionTypes.ReadHoldingRegisters,
                DataType = ModbusDataType.Float
            });
        }

        /// <summary>
        /// Collects the startup writes for the standard inputs first and the extended inputs
        /// second, then sends them in one PerformWrites call. It needs an open broker, so Start
        /// calls Open before it.
        /// </summary>
        private void sendInitialSettings()
        {
            var funcLst = new List<ModbusTCPFunction>();
            setDigitalInputStartupValues(Settings.SRCEStandardInputSettings.SRCEDigitalInputs, funcLst);
            setDigitalInputStartupValues(Settings.SRCEExtendedInputSettings.SRCEDigitalInputs, funcLst);
            m_modbusTCPBroker.PerformWrites(funcLst);
        }

        /// <summary>
        /// Appends writes to p_funcLst rather than sending them, so callers can batch several input
        /// lists. The function register gets the code whose name equals input.Function. An unknown
        /// name gives 0 from FirstOrDefault, and 0 is written.
        /// </summary>
        private void setDigitalInputStartupValues(List<SRCEDigitalInput> p_inputs, List<ModbusTCPFunction> p_funcLst)
        {
            foreach (var input in p_inputs)
            {
                var ushortSetting = m_functionList.Where(x => x.FunctionString.Equals(input.Function)).Select(x => x.FunctionUShort).FirstOrDefault();
                p_funcLst.Add(new ModbusTCPFunction()
                {
                    Address = input.StartupFunctionAddress,
                    WriteFunction = WriteFunctionTypes.WriteRegister,
                    RegisterValue = ushortSetting,
                });

                // Only the alternating mode, code 2, also writes its timer register, as Delay
                // times 1000. A Delay of 3 writes 3000, which requestDigitalInputSettings divides
                // by 1000 again when logging.
                if (ushortSetting == 2)
                {
                    p_funcLst.Add(new ModbusTCPFunction()
                    {
                        Address = input.StartupAlternatingTimerAddress,
                        WriteFunction = WriteFunctionTypes.WriteRegister,
                        RegisterValue = (ushort)(input.Delay * 1000),
                    });
                }
            }
        }

        /// <summary>
        /// This function is executed once when the SRC is connected.
        /// It reads the Code Version and Type of the SRC and prints it to the log.
        /// It reads the mode of the digital inputs and prints it in the log.
        /// </summary>
        private void requestAndLogInitialSettings()
        {
            // Two holding register reads. Their order is relied on below: index 0 holds the code
            // version and index 1 the type.
            var funcLst = new List<ModbusTCPFunction>();
            funcLst.Add(new ModbusTCPFunction()
            {
                Address = SRCEAddress.CodeVersion.GetDescription(),
                ReadFunction = ReadFunctionTypes.ReadHoldingRegisters
            });

            funcLst.Add(new ModbusTCPFunction()
            {
                Address = SRCEAddress.SRCType.GetDescription(),
                ReadFunction = ReadFunctionTypes.ReadHoldingRegisters
            });

            // PerformReads leaves each result on the function object it was given, so values are
            // taken from funcLst afterwards. A null result means the read failed, and then nothing
            // is logged.
            ICollection<string> resLst = m_modbusTCPBroker.PerformReads(funcLst);

            var result = string.Empty;
            if (resLst != null)
            {
                var type = "unknown";
                var typeNumber = 0;
                // The type arrives as text from RegisterValue32BitFloatByteSwap. Only text that
                // parses as an integer is mapped through SRCEVersion, so text with a decimal part
                // such as '2.5' leaves the type 'unknown'.
                if (int.TryParse(funcLst[1].RegisterValue32BitFloatByteSwap, out typeNumber))
                {
                    type = ((SRCEVersion)typeNumber).GetDescription();
                }
                // Builds the log text: the code version line, the type line, then one line per
                // queried input.
                result = "SRC Code Version: " + funcLst[0].RegisterValue32BitFloatByteSwap + "\n";
                result += "SRC Type: " + type + "\n";

                // Picks the standard counter entries, the only standard digital entries with a
                // startup function address, sorted by InputName as text. The single-digit names
                // '1' to '4' therefore come out in numeric order.
                var digitalInputVariableInfos = m_variableInfos.Where(x => x.StandardOrExtended.Equals(STANDARD) && x.AnalogOrDigital.Equals(Constants.DIGITAL) && !string.IsNullOrEmpty(x.StartupFunctionAddress)).OrderBy(x => x.InputName);
                foreach (var variableInfo in digitalInputVariableInfos)
                {
                    result += requestDigitalInputSettings(variableInfo);
                }

                // Extended inputs are queried only when the type description contains lowercase
                // 'extended'. 'unknown' never matches, so a failed type parse logs only the
                // standard inputs.
                if (type.Contains("extended"))
                {
                    var extendedDigitalInputVariableInfos = m_variableInfos.Where(x => x.StandardOrExtended.Equals(EXTENDED) && x.AnalogOrDigital.Equals(Constants.DIGITAL) && !string.IsNullOrEmpty(x.StartupFunctionAddress)).OrderBy(x => x.InputName);
                    foreach (var variableInfo in extendedDigitalInputVariableInfos)
                    {
                        result += requestDigitalInputSettings(variableInfo);
                    }
                }
            }

            // Logs once at the end, and not at all when the first read failed.
            if (!string.IsNullOrEmpty(result))
            {
                DXLogger.Equipment(result, m_equipmentId, LogHelper.EquipmentAppenderType.Info);
            }
        }

        /// <summary>
        /// This requests an existing digital input mode setting from the SRC.
        /// </summary>
        private string requestDigitalInputSettings(SRCEVariableInfos p_variableInfo)
        {
            // Returns an empty string when the mode read fails, so that input is left out of the
            // log.
            string result = "";

            var functionAddressRead = new ModbusTCPFunction()
            {
                Address = p_variableInfo.StartupFunctionAddress,
                ReadFunction = ReadFunctionTypes.ReadHoldingRegisters
            };

            // Each input costs its own round trip, plus one more for alternating inputs.
            if (m_modbusTCPBroker.PerformReads(new List<ModbusTCPFunction>() { functionAddressRead }) != null)
            {
                // Maps the code back to its name. A code outside 1 to 4 is logged as 'Unknown'.
                var functionString = m_functionList.Where(x => x.FunctionUShort == functionAddressRead.RegisterValue).Select(x => x.FunctionString).FirstOrDefault();
                result = "\nDigital Input " + p_variableInfo.InputName + " is configured for " + (functionString ?? "Unknown") + " ";
                if (functionAddressRead.RegisterValue == 2)
                {
                    var alternatingTimerAddressRead = new ModbusTCPFunction()
                    {
                        Address = p_variableInfo.StartupAlternatingTimerAddress,
                        ReadFunction = ReadFunctionTypes.ReadHoldingRegisters
                    };

                    if (m_modbusTCPBroker.PerformReads(new List<ModbusTCPFunction>() { alternatingTimerAddressRead }) != null)
                    {
                        // The timer value is divided by 1000 before logging, so 3000 is shown as
                        // 3. When the timer read fails, the line ends without a delay.
                        result += string.Format("with a delay of {0}", alternatingTimerAddressRead.RegisterValue / 1000);
                    }
                }


            }
            return result;
        }
        /// <summary>
        /// Runs the connection as a short session: open, write the startup modes, read them back
        /// into the log, close. The base Start is called afterwards for every role.
        /// </summary>
        public override void Start()
        {
            // The startup write and read-back runs for a source (the constructor and CreateSource
            // set Role to Source).
            if (Role == VPLCCommunicationProviderRole.Source)
            {
                Open();
                sendInitialSettings();
                requestAndLogInitialSettings();
                Close();
            }

            base.Start();
        }
        /// <summary>
        /// Does nothing unless the state is Closed, so repeated calls during an open session reuse
        /// the connection. A failed connect sets ConnectionFail but leaves the state Closed, so the
        /// next call tries again. A successful connect does not clear ConnectionFail here.
        /// </summary>
        public override void Open()
        {
            if (ConnectionState == VPLCCommunicationState.Closed)
            {
                if (m_modbusTCPBroker == null)
                {
                    m_modbusTCPBroker = new ModbusTCPBroker();
                }

                // Host and port are reloaded on each connect, so values from
                // LoadConnectionSettings take effect at the next open.
                m_modbusTCPBroker.LoadConnectionSettings(m_sHost, m_sPort);
                m_modbusTCPBroker.Open();

                // IsOpen decides the outcome; only a broker that reports open moves the manager to
                // Opened.
                if (m_modbusTCPBroker.IsOpen)
                {
                    ConnectionState = VPLCCommunicationState.Opened;
                }
                else
                {
                    ConnectionFail = true;
                }
            }
        }
        /// <summary>
        /// Closes and disposes the broker and drops the reference, so the next Open builds a new
        /// one. The state becomes Closed even when no broker exists, which lets a later Open
        /// connect.
        /// </summary>
        public override void Close()
        {
            if (m_modbusTCPBroker != null)
            {
                m_modbusTCPBroker.Close();
                m_modbusTCPBroker.Dispose();
                m_modbusTCPBroker = null;
            }
            ConnectionState = VPLCCommunicationState.Closed;
        }
        /// <summary>
        /// Keys are matched against 'host' and 'port' ignoring case. Other keys are skipped, and a
        /// key given twice keeps its last value. Nothing connects here; the values are used at the
        /// next Open.
        /// </summary>
        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            foreach (CStringDictionaryWDC pair in p_lstSettingsDict)
            {
                if (pair.Key.ToLower().Equals("host"))
                {
                    m_sHost = pair.Value;
                }
                else if (pair.Key.ToLower().Equals("port"))
                {
                    m_sPort = pair.Value;
                }
            }

        }
        /// <summary>
        /// Writes one command to the unit. Null, empty or whitespace-only strings return before any
        /// connection is opened.
        /// </summary>
        public override void Send(string p_sStringToSend)
        {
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
                // The connection is opened before parsing, and the finally block closes it
                // whatever happens. That includes a Send made while another session already has
                // the connection open.
                Open();
                string sSendVariable = string.Empty;
                List<string> lstParams = new List<string>();
                CVPLCVariable.GetVariableAndParameters(p_sStringToSend, ref sSendVariable, lstParams);
                // The provider prefix is removed, so 'SRCE.Input1_ChangeMode_InputMode' and
                // 'Input1_ChangeMode_InputMode' name the same variable.
                sSendVariable = sSendVariable.Replace(CommunicationProvider.ToString() + ".", string.Empty);

                SRCEVariable enumSendVar = SRCEVariable.NONE;
                // The trimmed, lowercased name is compared with each lowercased SRCEVariable name,
                // so the match ignores case. When nothing matches, the value stays NONE.
                foreach (SRCEVariable enumpTemp in Enum.GetValues(typeof(SRCEVariable)))
                {
                    if (sSendVariable.ToLower().Trim().Equals(enumpTemp.ToString().ToLower()))
                    {
                        enumSendVar = enumpTemp;
                        break;
                    }
                }

                // The exception is caught below and only logged, so an unsupported name writes
                // nothing and the error does not reach the caller.
                if (enumSendVar == SRCEVariable.NONE)
                {
                    throw new CParameterException(string.Format("The send string '{0}' is not supported. Ensure you are using a supported variable. ", p_sStringToSend));
                }

                bool hasParams = lstParams != null && lstParams.Count > 0;
                // The first parameter, when present, becomes the register value and selects the
                // timed address in PrepareSendFunction; without one, the value is 1.
                // Convert.ToUInt16 throws on text that is not a number from 0 to 65535, for
                // example '70000'. That case also ends in the log with nothing written.
                ModbusTCPFunction sendFunction = PrepareSendFunction(enumSendVar, hasParams, hasParams ? Convert.ToUInt16(lstParams[0]) : (ushort)1);
                m_modbusTCPBroker.PerformWrites(new List<ModbusTCPFunction>() { sendFunction });
            }
            catch (Exception error)
            {
                // Errors here are logged against the parent name and guid rather than the
                // equipment id.
                DXLogger.Equipment(error, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
            }
			finally
            {
                Close();
            }
        }
        /// <summary>
        /// Sets ConnectionFail before anything else, so every failure path leaves it true; in this
        /// class only a connection with the switch in RUN clears it. RequestValue returns empty
        /// while it is true, so an unreachable unit or a STOP switch blanks the values requested
        /// after this call.
        /// </summary>
        public override void BeforePoll()
        {
            ConnectionFail = true;
            Open();
            if (m_modbusTCPBroker != null && m_modbusTCPBroker.IsOpen)
            {
                // A STOP reading, or a failed read of the switch, keeps ConnectionFail true and
                // logs the STOP message instead.
                if (checkRunState())
                {
                    // Raises the heartbeat flag for the duration of the poll; AfterPoll clears it.
                    m_modbusTCPBroker.SetAddressFlag(SRCEAddress.Heartbeat.GetDescription());
                    
                    ConnectionFail = false;
                }
                else
                {
                    DXLogger.Equipment("The Mode Switch is currently set to the STOP position. Please set the Mode Switch to the RUN position.", m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
                }
            }
            else
            {
                DXLogger.Equipment("Could not connect to SRC Ethernet: A connection attempt failed because the connected party did not properly respond after a period of time, or established connection failed because connected host has failed to respond " + m_sHost + ":" + m_sPort, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
            }
        }
        /// <summary>
        /// Clears the heartbeat flag set in BeforePoll while the connection is still open.
        /// </summary>
        public override void AfterPoll()
        {
            if (m_modbusTCPBroker.IsOpen)
            {
                m_modbusTCPBroker.ClearAddressFlag(SRCEAddress.Heartbeat.GetDescription());
            }
        }
        /// <summary>
        /// Resolves p_oVariable to a descriptor, reads its register and formats the result. The
        /// name is first matched against SRCEVariable names ignoring case. Only when none match is
        /// it treated as a custom variable, matched on InputName with case.
        /// </summary>
        public override string RequestValue(CVPLCVariable p_oVariable, int p_nTimeout)
        {
            Open();
            // ConnectionFail reflects the last BeforePoll or failed Open. When it is set, nothing
            // is returned, not even the fixed values below.
            if (ConnectionFail) return string.Empty;

            SRCEVariable srceVariable = SRCEVariable.NONE;
            foreach (SRCEVariable enumpTemp in Enum.GetValues(typeof(SRCEVariable)).Cast<SRCEVariable>()
                .Where(enumpTemp => p_oVariable.VariableName.ToLower().Trim().Equals(enumpTemp.ToString().ToLower())))
            {
                srceVariable = enumpTemp;
                break;
            }

            SRCEVariableInfos variableInfos = null;
            // A name that is not an SRCEVariable, or that is NONE itself, must equal a custom
            // entry's InputName exactly. Otherwise the miss is logged and an empty string is
            // returned.
            if (srceVariable == SRCEVariable.NONE)
            {
                variableInfos = m_variableInfos.Where(x => x.IsCustomVariable && p_oVariable.VariableName.Equals(x.InputName)).FirstOrDefault();
                if (variableInfos == null)
                {
                    DXLogger.Equipment("SRCE Function not supported: " + p_oVariable.GetFormattedVariable(), m_equipmentId, LogHelper.EquipmentAppenderType.Info, "");
                    return string.Empty;
                }
            }
            else
            {
                // Some variables need no read. Constants come straight from Constants, change-mode
                // commands echo their send format, and connection-time values come from
                // CheckConnectivityVariables.
                switch (srceVariable)
                {
                    case SRCEVariable.ALTERNATING:
                        return Constants.ALTERNATING;
                    case SRCEVariable.HIGH:
                    case SRCEVariable.Status_Running:
                        return Constants.HIGH;
                    case SRCEVariable.LOW:
                        return Constants.LOW;
                    // The change-mode commands are handled as writes by Send. Requesting them here
                    // returns their send format without touching the unit.
                    case SRCEVariable.Input1_ChangeMode_DirectionForced:
                    case SRCEVariable.Input1_ChangeMode_InputMode:
                    case SRCEVariable.Input1_ChangeMode_FeedbackForced:
                    case SRCEVariable.Input2_ChangeMode_DirectionForced:
                    case SRCEVariable.Input2_ChangeMode_InputMode:
                    case SRCEVariable.Input2_ChangeMode_FeedbackForced:
                    case SRCEVariable.Input3_ChangeMode_DirectionForced:
                    case SRCEVariable.Input3_ChangeMode_InputMode:
                    case SRCEVariable.Input3_ChangeMode_FeedbackForced:
                    case SRCEVariable.Input4_ChangeMode_DirectionForced:
                    case SRCEVariable.Input4_ChangeMode_InputMode:
                    case SRCEVariable.Input4_ChangeMode_FeedbackForced:
                        return p_oVariable.GetSendFormat();
                    case SRCEVariable.connect_time:
                    case SRCEVariable.connected_time:
                        return CheckConnectivityVariables(p_oVariable);
                    default:
                        // Any other enum value must have a descriptor. One without a descriptor
                        // returns an empty string without logging.
                        variableInfos = m_variableInfos.Where(x => x.Variable == srceVariable).FirstOrDefault();
                        if (variableInfos == null)
                        {
                            return string.Empty;
                        }
                        break;
                }
            }

            // A custom variable whose ReadFunction string matched no entry in m_readFunctionList
            // ends up here. That happens because FirstOrDefault yields 0, and 0 is assumed to cast
            // to ReadFunctionTypes.NONE.
            if (variableInfos.ReadFunctionType == ReadFunctionTypes.NONE)
            {
                DXLogger.Equipment("Read Function Type cannot be NONE for: " + variableInfos.InputName, m_equipmentId, LogHelper.EquipmentAppenderType.Info, "");
                return string.Empty;
            }

            // Each request reads the single address of the descriptor, using its read function.
            var functionRequest = new ModbusTCPFunction()
            {
                Address = variableInfos.Address,
                ReadFunction = variableInfos.ReadFunctionType
            };

            var resLst = m_modbusTCPBroker.PerformReads(new List<ModbusTCPFunction>()
            {
                functionRequest
            });

            // A null result, or an element equal to 'ERROR', counts as a failed read.
            if (resLst != null && !resLst.Contains("ERROR"))
            {
                // Built-in digital entries go to GetDigitalValue with the enum name, for example
                // 'counter_2'. Custom digital entries skip this branch because IsCustomVariable is
                // true.
                if (variableInfos.AnalogOrDigital.Equals(Constants.DIGITAL) && !variableInfos.IsCustomVariable)
                {
                    return SRCHelper.GetDigitalValue(srceVariable.ToString(), functionRequest);
                }
                else
                {
                    // Float results are parsed from the byte-swapped 32-bit text. Analog entries,
                    // including custom analog ones, are scaled. A Float entry without the analog
                    // tag, such as Direction_Status, returns CheckConnectivityVariables instead.
                    // Text that does not parse falls through to the empty string at the end. Any
                    // other data type, such as the Bit of custom digital entries, is converted by
                    // GetValueForDataType.
                    if (variableInfos.DataType == ModbusDataType.Float)
                    {
                        if (double.TryParse(functionRequest.RegisterValue32BitFloatByteSwap, out double result))
                        {
                            if (variableInfos.AnalogOrDigital.Equals(Constants.ANALOG))
                            {
                                return GetScaledValue(variableInfos, result);
                            }
                            else
                            {
                                return CheckConnectivityVariables(p_oVariable);
                            }
                        }
                    }
                    else
                    {
                        //Convert
                        return SRCHelper.GetValueForDataType(functionRequest, variableInfos.DataType);
                    }
                }
            }
            else if (srceVariable == SRCEVariable.Feedback_Status)
            {
                // When a Feedback_Status read fails, a connectivity value is returned instead;
                // other failed reads return an empty string.
                return CheckConnectivityVariables(p_oVariable);
            }
            return string.Empty;
        }
        /// <summary>
        /// Adds each custom entry's InputName to the list returned by the base method, skipping
        /// names already present so no custom name is added twice.
        /// </summary>
        protected override List<string> variableNamesForExpressions()
        {
            List<string> lstVariblesToFilter = base.variableNamesForExpressions();

            var variablesForCustomVariables = m_variableInfos.Where(x => x.IsCustomVariable);
            foreach (var variable in variablesForCustomVariables)
            {
                if (!lstVariblesToFilter.Contains(variable.InputName))
                {
                    lstVariblesToFilter.Add(variable.InputName);
                }
            }

            return lstVariblesToFilter;
        }

        /// <summary>
        /// Scales a raw reading for an analog entry. Custom entries use the custom scaling helper
        /// with CustVars and the analog custom settings. Built-in entries find the analog input
        /// whose Input equals InputName, in the standard or extended settings chosen by the entry's
        /// tag, and pass the value with 0 and 100 and that input's SRMin and SRMax to
        /// SRCHelper.GetScaledValue.
        /// </summary>
        public string GetScaledValue(SRCEVariableInfos p_variable, double p_value)
        {
            string result = string.Empty;
            if (p_variable.IsCustomVariable)
            {
                result = Helper.SRCHelper.GetScaledValueCustomVariable<SRCEAnalogCustomVariable>(p_variable.InputName, p_value, this.CustVars, m_srceSettings.SRCEAnalogCustomVariableSettings);
            }
            else
            {
                // Only the STANDARD tag selects the standard settings; any other tag, including an
                // empty one, reads the extended settings.
                SRCEAnalogInput analogInput = null;
                if (p_variable.StandardOrExtended.Equals(STANDARD))
                {
                    analogInput = m_srceSettings.SRCEStandardInputSettings.SRCEAnalogInputs.Where(x => x.Input.Equals(p_variable.InputName)).FirstOrDefault();
                }
                else
                {
                    analogInput = m_srceSettings.SRCEExtendedInputSettings.SRCEAnalogInputs.Where(x => x.Input.Equals(p_variable.InputName)).FirstOrDefault();
                }

                if (analogInput != null)
                {
                    result = Helper.SRCHelper.GetScaledValue(p_value, 0, 100, analogInput.SRMin, analogInput.SRMax);
                }
            }

            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }
            //In case of error, we log it and return the raw value

            DXLogger.Equipment("No scaling configuration available for " + p_variable.InputName + ".", m_equipmentId, LogHelper.EquipmentAppenderType.Info, "");
            // An empty result, whether no input matched or the helper returned empty, is logged,
            // and the unscaled value is returned as double.ToString() text in the current culture.
            return p_value.ToString();
        }
        /// <summary>
        /// The run switch is read as a discrete input at RunMode. A failed read counts as
        /// STOP.
        /// </summary>
        private Boolean checkRunState()
        {
            // Reuses m_checkRunFunction, so its DiscreteInputValue is overwritten by each check.
            var resLst = m_modbusTCPBroker.PerformReads(new List<ModbusTCPFunction>() { m_checkRunFunction });
            if (resLst != null)
            {
                return m_checkRunFunction.DiscreteInputValue;
            }
            return false;
        }

        /// <summary>
        /// Builds one write for Send. Direction and feedback commands become a register write of
        /// p_param, aimed at the timed address when p_hasParams is true. Input mode commands become
        /// a coil write of true. For example, Input2_ChangeMode_FeedbackForced with parameter 30
        /// writes 30 to Input2_SetFeedback_Time, and with no parameter writes 1 to
        /// Input2_SetFeedback.
        /// </summary>
        public ModbusTCPFunction PrepareSendFunction(SRCEVariable p_enumSendVar, bool p_hasParams, ushort p_param)
        {
            // Both candidate writes are built up front. The switch sets the address on one of them
            // and picks it through sendRegister.
            bool sendRegister = false;
            ModbusTCPFunction commandRegister = new ModbusTCPFunction()
            {
                WriteFunction = WriteFunctionTypes.WriteRegister,
                RegisterValue = p_param
            };

            ModbusTCPFunction commandCoil = new ModbusTCPFunction()
            {
                WriteFunction = WriteFunctionTypes.WriteCoil,
                CoilValue = true
            };


            switch (p_enumSendVar)
            {
                // The timed and untimed addresses are chosen only by whether Send passed a
                // parameter; the register value is p_param either way.
                case SRCEVariable.Input1_ChangeMode_DirectionForced:
                    commandRegister.Address = p_hasParams ? SRCEAddress.Input1_SetDirection_Time.GetDescription() : SRCEAddress.Input1_SetDirection.GetDescription();
                    sendRegister = true;
                    break;
                case SRCEVariable.Input1_ChangeMode_FeedbackForced:
                    commandRegister.Address = p_hasParams ? SRCEAddress.Input1_SetFeedback_Time.GetDescription() : SRCEAddress.Input1_SetFeedback.GetDescription();
                    sendRegister = true;
                    break;
                // Input mode commands ignore p_param and p_hasParams and always write true to the
                // coil.
                case SRCEVariable.Input1_ChangeMode_InputMode:
                    commandCoil.Address = SRCEAddress.Input1_SetInputMode.GetDescription();
                    sendRegister = false;
                    break;
                case SRCEVariable.Input2_ChangeMode_DirectionForced:
                    commandRegister.Address = p_hasParams ? SRCEAddress.Input2_SetDirection_Time.GetDescription() : SRCEAddress.Input2_SetDirection.GetDescription();
                    sendRegister = true;
                    break;
                case SRCEVariable.Input2_ChangeMode_FeedbackForced:
                    commandRegister.Address = p_hasParams ? SRCEAddress.Input2_SetFeedback_Time.GetDescription() : SRCEAddress.Input2_SetFeedback.GetDescription();
                    sendRegister = true;
                    break;
                case SRCEVariable.Input2_ChangeMode_InputMode:
                    commandCoil.Address = SRCEAddress.Input2_SetInputMode.GetDescription();
                    sendRegister = false;
                    break;
                case SRCEVariable.Input3_ChangeMode_DirectionForced:
                    commandRegister.Address = p_hasParams ? SRCEAddress.Input3_SetDirection_Time.GetDescription() : SRCEAddress.Input3_SetDirection.GetDescription();
                    sendRegister = true;
                    break;
                case SRCEVariable.Input3_ChangeMode_FeedbackForced:
                    commandRegister.Address = p_hasParams ? SRCEAddress.Input3_SetFeedback_Time.GetDescription() : SRCEAddress.Input3_SetFeedback.GetDescription();
                    sendRegister = true;
                    break;
                case SRCEVariable.Input3_ChangeMode_InputMode:
                    commandCoil.Address = SRCEAddress.Input3_SetInputMode.GetDescription();
                    sendRegister = false;
                    break;
                case SRCEVariable.Input4_ChangeMode_DirectionForced:
                    commandRegister.Address = p_hasParams ? SRCEAddress.Input4_SetDirection_Time.GetDescription() : SRCEAddress.Input4_SetDirection.GetDescription();
                    sendRegister = true;
                    break;
                case SRCEVariable.Input4_ChangeMode_FeedbackForced:
                    commandRegister.Address = p_hasParams ? SRCEAddress.Input4_SetFeedback_Time.GetDescription() : SRCEAddress.Input4_SetFeedback.GetDescription();
                    sendRegister = true;
                    break;
                case SRCEVariable.Input4_ChangeMode_InputMode:
                    commandCoil.Address = SRCEAddress.Input4_SetInputMode.GetDescription();
                    sendRegister = false;
                    break;
                default:
                    break;
            }

            // sendRegister is false for the input mode commands and for any variable the switch
            // does not list, and those get the coil write.
            if (!sendRegister)
            {
                return commandCoil;
            }

            return commandRegister;
        }


        /// <summary>
        /// Runs the teardown once, and only for explicit disposal. It stops the base work, releases
        /// events and closes the connection, swallowing any exception so disposal still reaches
        /// base.Dispose. The flag is set before calling base, so a repeated call returns early.
        /// </summary>
        protected override void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }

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
