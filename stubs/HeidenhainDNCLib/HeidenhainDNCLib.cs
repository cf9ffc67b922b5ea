// Stand-in for the HEIDENHAIN DNC COM library (HeidenhainDNCLib): there is no COM on Mono, so these are plain
// interfaces and classes with the members the DX code calls (the five interfaces DXCommon embeds stay in DXCommon).
// It simulates one control whose values come from the run's input: a text file of "key=value" lines named by
// the environment variable HEIDENHAIN_INPUT (default: Heidenhain.txt in the working directory), read on each
// ConnectRequest4. Keys: state, mode, status, override.feed|speed|rapid, axis.<channel>.<axis>=<name>,<type>,
// cutter.<channel>.<n>=<position>, error.<n>=<group>,<number>,<class>,<text>,<channel>, file.<path>=<text>,
// program=<selected program>, position.<n>=<program>,<block number>,<block text>,
// software.<type>=<ident>,<description>, and data entries as data.<path>=<value> (a path's children are
// the keys below it, parts parted by backslashes, in the file's order).
// The interfaces DXCommon declares itself (IJHProgramPosition(List), IJHSoftwareVersion(List), IJHVersion) are
// handed out as JHInterface proxies, which this assembly can build without referring to them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace HeidenhainDNCLib
{
    /// <summary>
    /// JHMachineInProcess acts at once as the machine, connection, automatic, configuration, error
    /// and file-system interface. Its queries read the shared Control.Values, which ConnectRequest4
    /// reloads, so a changed input file shows only after the next connect. Data entries are
    /// JHDataEntry nodes built from path strings on demand. Version and execution-point results
    /// pass through JHInterface proxies, which answer calls by member name through reflection. An
    /// enum name in the input that does not parse makes Enum.Parse throw.
    /// </summary>
    public enum DNC_CNC_TYPE { DNC_CNC_TYPE_ITNC, DNC_CNC_TYPE_MILLPLUS, DNC_CNC_TYPE_MILLPLUSIT, DNC_CNC_TYPE_MILLPLUSIT_NCK, DNC_CNC_TYPE_TURNPLUS, DNC_CNC_TYPE_ATEKM, DNC_CNC_TYPE_ATEKM_NCK, DNC_CNC_TYPE_AR6000_NCK, DNC_CNC_TYPE_CNCPILOT6xx_NCK, DNC_CNC_TYPE_GRINDPLUS_NCK, DNC_CNC_TYPE_GRINDPLUS640_NCK, DNC_CNC_TYPE_MANUALPLUS_NCK, DNC_CNC_TYPE_TNC128_NCK, DNC_CNC_TYPE_TNC320_NCK, DNC_CNC_TYPE_TNC6xx_NCK }
    public enum DNC_PROTOCOL { DNC_PROT_LSV2, DNC_PROT_RPC, DNC_PROT_RPC_SECURE, DNC_PROT_TCPIP, DNC_PROT_TCPIP_SECURE }
    public enum DNC_CONNECTION_PROPERTY { DNC_CP_HOST, DNC_CP_PORT }
    public enum DNC_STATE { DNC_STATE_NOT_INITIALIZED, DNC_STATE_MACHINE_IS_AVAILABLE }
    public enum DNC_HRESULT { DNC_E_NOT_POS_NOW = unchecked((int)0x80040201) }
    public enum DNC_INTERFACE_OBJECT { DNC_INTERFACE_JHAUTOMATIC, DNC_INTERFACE_JHCONFIGURATION, DNC_INTERFACE_JHDATAACCESS, DNC_INTERFACE_JHERROR, DNC_INTERFACE_JHFILESYSTEM, DNC_INTERFACE_JHVERSION }
    public enum DNC_EXEC_MODE { DNC_EXEC_MANUAL, DNC_EXEC_MDI, DNC_EXEC_RPF, DNC_EXEC_SINGLESTEP, DNC_EXEC_AUTOMATIC, DNC_EXEC_OTHER, DNC_EXEC_SIMULO_TURBO_DEPRECATED, DNC_EXEC_HANDWHEEL }
    public enum DNC_STS_PROGRAM { DNC_PRG_STS_IDLE, DNC_PRG_STS_RUNNING, DNC_PRG_STS_STOPPED, DNC_PRG_STS_INTERRUPTED, DNC_PRG_STS_FINISHED, DNC_PRG_STS_ERROR, DNC_PRG_STS_NOT_SELECTED }
    public enum DNC_AXISTYPE { DNC_AXISTYPE_MAIN_LINEAR, DNC_AXISTYPE_MAIN_ROTARY, DNC_AXISTYPE_AUX_LINEAR, DNC_AXISTYPE_AUX_ROTARY, DNC_AXISTYPE_SPINDLE }
    public enum DNC_ACCESS_MODE { DNC_ACCESS_MODE_PLCDATAACCESS, DNC_ACCESS_MODE_TABLEDATAACCESS }
    public enum DNC_DATA_UNIT_SELECT { DNC_DATA_UNIT_SELECT_METRIC }
    public enum DNC_DATAENTRY_PROPKIND { DNC_DATAENTRY_PROPKIND_DATA, DNC_DATAENTRY_PROPKIND_SUBSCRIBE_CAPABILITY }
    public enum DNC_TRIG_MODE { DNC_TRIG_NONE }
    public enum DNC_ERROR_GROUP { DNC_EG_NONE, DNC_EG_OPERATING, DNC_EG_PROGRAMING, DNC_EG_PLC, DNC_EG_GENERAL, DNC_EG_REMOTE, DNC_EG_PYTHON }
    public enum DNC_ERROR_CLASS { DNC_EC_NONE, DNC_EC_WARNING, DNC_EC_FEEDHOLD, DNC_EC_PROGRAMHOLD, DNC_EC_PROGRAMABORT, DNC_EC_EMERGENCY_STOP, DNC_EC_RESET, DNC_EC_INFO, DNC_EC_ERROR, DNC_EC_NOTE }
    public enum DNC_ERROR_LOCATION { DNC_ERROR_LOCATION_NONE, DNC_ERROR_LOCATION_MACHINE, DNC_ERROR_LOCATION_EDIT, DNC_ERROR_LOCATION_OEM }
    public enum DNC_SW_TYPE { DNC_SW_TYPE_UNKNOWN, DNC_SW_TYPE_MC, DNC_SW_TYPE_CC, DNC_SW_TYPE_PLC, DNC_SW_TYPE_MP_UIMS, DNC_SW_TYPE_MP_ADMS, DNC_SW_TYPE_TNC_MODEL, DNC_SW_TYPE_TNC_SG, DNC_SW_TYPE_TNC_DSP1, DNC_SW_TYPE_TNC_DSP2, DNC_SW_TYPE_TNC_DSP3, DNC_SW_TYPE_TNC_DSPSG1, DNC_SW_TYPE_TNC_DSPSG2, DNC_SW_TYPE_TNC_DSPSG3, DNC_SW_TYPE_TNC_ICTL1, DNC_SW_TYPE_TNC_ICTL2, DNC_SW_TYPE_TNC_ICTL3, DNC_SW_TYPE_TNC_OPT, DNC_SW_TYPE_TNC_OTHER, DNC_SW_TYPE_NCKERN, DNC_SW_TYPE_FCL, DNC_SW_TYPE_SPLC, DNC_SW_TYPE_FS_MCU, DNC_SW_TYPE_FS_CCU }

    public interface IJHConnection3
    {
        DNC_CNC_TYPE cncType { get; }
        object this[DNC_CONNECTION_PROPERTY property] { get; set; }
        void Configure(DNC_CNC_TYPE cncType, DNC_PROTOCOL protocol);
    }

    public interface IJHMachine4
    {
        bool connected { get; }
        void ConnectRequest4(IJHConnection3 connection);
        void Disconnect();
        DNC_STATE GetState();
        // A VARIANT in the type library, hence dynamic as in the embedded interop types.
        dynamic GetInterface(DNC_INTERFACE_OBJECT interfaceObject);
    }

    public interface IJHAutomatic2
    {
        void GetOverrideInfo(ref object feed, ref object speed, ref object rapid);
        DNC_EXEC_MODE GetExecutionMode();
        DNC_STS_PROGRAM GetProgramStatus();
        IJHCutterLocationList GetCutterLocation(int channel);
        dynamic GetExecutionPoint(ref object selectedProgram);
    }

    public interface IJHConfiguration { IJHChannelInfoList GetChannelInfo(); }
    public interface IJHChannelInfoList : IEnumerable { int Count { get; } }
    public interface IJHChannelInfo { int lChannelId { get; } IJHAxisInfoList pAxisInfoList { get; } }
    public interface IJHAxisInfoList : IEnumerable { int Count { get; } }
    public interface IJHAxisInfo { int lAxisId { get; } DNC_AXISTYPE axisType { get; } string bstrAxisName { get; } }
    public interface IJHCutterLocationList : IEnumerable { int Count { get; } }
    public interface IJHCutterLocation { double dPosition { get; } bool bIsInch { get; } }
    public interface IJHFileSystem { void ReceiveFile(string source, string destination); }

    public interface IJHError3
    {
        void GetFirstError(ref object group, ref object number, ref object errorClass, ref object text, ref object channel);
        void GetNextError(ref object group, ref object number, ref object errorClass, ref object text, ref object channel);
    }

    public interface IJHDataEntryProperty { DNC_DATAENTRY_PROPKIND kind { get; } object varValue { get; } }
    public interface IJHDataEntryPropertyList { int Count { get; } IJHDataEntryProperty this[int index] { get; } IJHDataEntryProperty get_property(DNC_DATAENTRY_PROPKIND kind); }
    public interface IJHDataEntry { IJHDataEntryPropertyList propertyList { get; } JHDataEntryList childList { get; } }
    public interface IJHDataEntry2 : IJHDataEntry { IJHDataEntry2List childList2 { get; } void ReadTreeValues(DNC_DATAENTRY_PROPKIND kind); }
    public interface IJHDataEntry2List : IEnumerable { int Count { get; } JHDataEntry this[int index] { get; } }

    /// <summary>The control's input: read when a connection is requested.</summary>
    internal static class Control
    {
        internal static Dictionary<string, string> Values = new Dictionary<string, string>();

        internal static void Read()
        {
            string sFile = Environment.GetEnvironmentVariable("HEIDENHAIN_INPUT") ?? "Heidenhain.txt";
            Values = !File.Exists(sFile) ? new Dictionary<string, string>() : File.ReadAllLines(sFile).Where(l => l.Contains("="))
                .Select(l => l.Split(new[] { '=' }, 2)).GroupBy(a => a[0].Trim()).ToDictionary(g => g.Key, g => g.Last()[1].Trim());
        }

        internal static string Value(string p_sKey, string p_sDefault = "")
        {
            string sValue;
            return Values.TryGetValue(p_sKey, out sValue) ? sValue : p_sDefault;
        }

        internal static IEnumerable<KeyValuePair<string, string[]>> Below(string p_sKey)
        {
            return Values.Where(kv => kv.Key.StartsWith(p_sKey + ".")).OrderBy(kv => kv.Key).Select(kv => new KeyValuePair<string, string[]>(kv.Key.Substring(p_sKey.Length + 1), kv.Value.Split(',')));
        }
    }

    public class JHMachineInProcess : IJHMachine4, IJHConnection3, IJHAutomatic2, IJHConfiguration, IJHError3, IJHFileSystem
    {
        private readonly Dictionary<DNC_CONNECTION_PROPERTY, object> m_dicProperties = new Dictionary<DNC_CONNECTION_PROPERTY, object>();
        private int m_nError;

        public DNC_CNC_TYPE cncType { get; private set; }
        public object this[DNC_CONNECTION_PROPERTY property] { get { return m_dicProperties[property]; } set { m_dicProperties[property] = value; } }
        public void Configure(DNC_CNC_TYPE cncType, DNC_PROTOCOL protocol) { this.cncType = cncType; }

        public bool connected { get; private set; }
        /// <summary>
        /// The connection argument is ignored: connected becomes true only when the input file
        /// exists and has at least one key=value line, whereas the real library connects to the
        /// control the connection names.
        /// </summary>
        public void ConnectRequest4(IJHConnection3 connection)
        {
            Control.Read();
            connected = Control.Values.Count > 0;
        }
        public void Disconnect() { connected = false; }
        public DNC_STATE GetState() { return connected && Control.Value("state") != "" ? DNC_STATE.DNC_STATE_MACHINE_IS_AVAILABLE : DNC_STATE.DNC_STATE_NOT_INITIALIZED; }
        public dynamic GetInterface(DNC_INTERFACE_OBJECT interfaceObject)
        {
            if (interfaceObject == DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHDATAACCESS)
                return new JHDataAccess();
            if (interfaceObject == DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHVERSION)
                return JHInterface.For(new JHVersion());
            // Any other interface object, including the automatic and configuration ones, is this
            // same object, so all of them share the error cursor m_nError; the real library hands
            // out a separate object for each.
            return this;
        }

        public void GetOverrideInfo(ref object feed, ref object speed, ref object rapid)
        {
            feed = double.Parse(Control.Value("override.feed", "0"), CultureInfo.InvariantCulture);
            speed = double.Parse(Control.Value("override.speed", "0"), CultureInfo.InvariantCulture);
            rapid = double.Parse(Control.Value("override.rapid", "0"), CultureInfo.InvariantCulture);
        }
        public DNC_EXEC_MODE GetExecutionMode() { return (DNC_EXEC_MODE)Enum.Parse(typeof(DNC_EXEC_MODE), Control.Value("mode", "DNC_EXEC_MANUAL")); }
        public DNC_STS_PROGRAM GetProgramStatus() { return (DNC_STS_PROGRAM)Enum.Parse(typeof(DNC_STS_PROGRAM), Control.Value("status", "DNC_PRG_STS_IDLE")); }
        public IJHCutterLocationList GetCutterLocation(int channel)
        {
            return new JHList<IJHCutterLocation>(Control.Below("cutter." + channel).Select(kv => (IJHCutterLocation)new JHCutterLocation(double.Parse(kv.Value[0], CultureInfo.InvariantCulture), false)));
        }
        public dynamic GetExecutionPoint(ref object selectedProgram)
        {
            selectedProgram = Control.Value("program");
            // Positions are ordered by their keys as strings, so "position.10" comes before
            // "position.2" once there are ten or more entries.
            return JHInterface.For(Control.Below("position").Select(kv => JHInterface.For(new JHProgramPosition(kv.Value))).ToList());
        }

        public IJHChannelInfoList GetChannelInfo()
        {
            return new JHList<IJHChannelInfo>(Control.Below("axis").GroupBy(kv => int.Parse(kv.Key.Split('.')[0])).Select(g => (IJHChannelInfo)new JHChannelInfo(g.Key,
                new JHList<IJHAxisInfo>(g.Select(kv => (IJHAxisInfo)new JHAxisInfo(int.Parse(kv.Key.Split('.')[1]), (DNC_AXISTYPE)Enum.Parse(typeof(DNC_AXISTYPE), kv.Value[1]), kv.Value[0]))))));
        }

        public void GetFirstError(ref object group, ref object number, ref object errorClass, ref object text, ref object channel)
        {
            m_nError = 0;
            GetNextError(ref group, ref number, ref errorClass, ref text, ref channel);
        }
        public void GetNextError(ref object group, ref object number, ref object errorClass, ref object text, ref object channel)
        {
            // Errors are read as error.0, error.1 and so on; past the last one, or at a gap, the
            // DNC_EG_NONE default comes back, and all five parts are returned as strings.
            string[] error = Control.Value("error." + m_nError++, "DNC_EG_NONE,0,DNC_EC_NONE,,0").Split(new[] { ',' }, 5);
            group = error[0]; number = error[1]; errorClass = error[2]; text = error[3]; channel = error[4];
        }

        /// <summary>
        /// Writes the input's file.&lt;source&gt; text, or an empty file when that key is missing,
        /// instead of copying the file from the control.
        /// </summary>
        public void ReceiveFile(string source, string destination) { File.WriteAllText(destination, Control.Value("file." + source)); }
    }

    /// <summary>
    /// A stand-in object seen as any interface whose members it has by name: calls are answered by its member of
    /// the same name, and a result that is not of the called member's type is handed out the same way.
    /// </summary>
    public class JHInterface : RealProxy, IRemotingTypeInfo
    {
        private readonly object m_oTarget;
        private JHInterface(object p_oTarget) : base(typeof(MarshalByRefObject)) { m_oTarget = p_oTarget; }

        public static object For(object p_oTarget) { return new JHInterface(p_oTarget).GetTransparentProxy(); }

        public string TypeName { get; set; }
        public bool CanCastTo(Type fromType, object o) { return fromType.IsInterface && fromType.GetMethods().All(m => m_oTarget.GetType().GetMethod(m.Name) != null); }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object oResult = m_oTarget.GetType().GetMethod(call.MethodName).Invoke(m_oTarget, call.Args);
            if (oResult != null && !((MethodInfo)call.MethodBase).ReturnType.IsInstanceOfType(oResult))
                oResult = For(oResult);
            return new ReturnMessage(oResult, null, 0, call.LogicalCallContext, call);
        }
    }

    public class JHList<T> : List<T>, IJHChannelInfoList, IJHAxisInfoList, IJHCutterLocationList
    {
        public JHList(IEnumerable<T> p_items) : base(p_items) { }
    }

    public class JHChannelInfo : IJHChannelInfo
    {
        public JHChannelInfo(int p_nId, IJHAxisInfoList p_lstAxes) { lChannelId = p_nId; pAxisInfoList = p_lstAxes; }
        public int lChannelId { get; }
        public IJHAxisInfoList pAxisInfoList { get; }
    }

    public class JHAxisInfo : IJHAxisInfo
    {
        public JHAxisInfo(int p_nId, DNC_AXISTYPE p_type, string p_sName) { lAxisId = p_nId; axisType = p_type; bstrAxisName = p_sName; }
        public int lAxisId { get; }
        public DNC_AXISTYPE axisType { get; }
        public string bstrAxisName { get; }
    }

    public class JHCutterLocation : IJHCutterLocation
    {
        public JHCutterLocation(double p_dPosition, bool p_bIsInch) { dPosition = p_dPosition; bIsInch = p_bIsInch; }
        public double dPosition { get; }
        public bool bIsInch { get; }
    }

    /// <summary>A program position: name, block number and block text.</summary>
    public class JHProgramPosition
    {
        public JHProgramPosition(string[] p_values) { programName = p_values[0]; blockNumber = int.Parse(p_values[1]); blockContent = string.Join(",", p_values.Skip(2)); }
        public string programName { get; }
        public int blockNumber { get; }
        public string blockContent { get; }
    }

    /// <summary>The version interface: the NC software entries.</summary>
    public class JHVersion
    {
        public IEnumerable GetVersionNcSoftware()
        {
            return Control.Below("software").Select(kv => JHInterface.For(new { softwareType = (DNC_SW_TYPE)Enum.Parse(typeof(DNC_SW_TYPE), kv.Key), bstrSoftwareType = kv.Key, bstrIdentNr = kv.Value[0], bstrDescription = kv.Value.Length > 1 ? kv.Value[1] : "" })).ToList();
        }
    }

    public class JHDataAccess
    {
        /// <summary>
        /// Both arguments are ignored; the real library checks the password for the chosen access
        /// mode.
        /// </summary>
        public void SetAccessMode(DNC_ACCESS_MODE accessMode, string password) { }
        public IJHDataEntry GetDataEntry(string path) { return new JHDataEntry(path); }
        public IJHDataEntry2 GetDataEntry2(string path, DNC_DATA_UNIT_SELECT unit, bool subscribe) { return new JHDataEntry(path); }
    }

    public class JHDataEntryProperty : IJHDataEntryProperty
    {
        public JHDataEntryProperty(DNC_DATAENTRY_PROPKIND p_kind, object p_value) { kind = p_kind; varValue = p_value; }
        public DNC_DATAENTRY_PROPKIND kind { get; }
        public object varValue { get; }
    }

    public class JHDataEntryPropertyList : List<IJHDataEntryProperty>, IJHDataEntryPropertyList
    {
        public IJHDataEntryProperty get_property(DNC_DATAENTRY_PROPKIND kind) { return this.FirstOrDefault(p => p.kind == kind); }
    }

    /// <summary>A node of the control's data tree, at "data." + its path in the input.</summary>
    public class JHDataEntry : IJHDataEntry2
    {
        private readonly string m_sPath;
        public JHDataEntry(string p_sPath) { m_sPath = p_sPath.TrimEnd('\\'); }

        public string bstrName { get { return m_sPath.Split('\\').Last(); } }
        /// <summary>
        /// Every kind gives the same value: the input's data.&lt;path&gt; string, or null when the
        /// path has no value of its own.
        /// </summary>
        public object this[DNC_DATAENTRY_PROPKIND kind] { get { return Control.Values.TryGetValue("data." + m_sPath, out string sValue) ? sValue : null; } }
        public IJHDataEntryPropertyList propertyList { get { return new JHDataEntryPropertyList() { new JHDataEntryProperty(DNC_DATAENTRY_PROPKIND.DNC_DATAENTRY_PROPKIND_DATA, this[DNC_DATAENTRY_PROPKIND.DNC_DATAENTRY_PROPKIND_DATA]) }; } }
        public JHDataEntryList childList { get { return childList2 as JHDataEntryList; } }
        public IJHDataEntry2List childList2
        {
            get
            {
                string sPrefix = "data." + m_sPath + "\\";
                return new JHDataEntryList(Control.Values.Keys.Where(k => k.StartsWith(sPrefix)).Select(k => k.Substring(sPrefix.Length).Split('\\')[0])
                    .Distinct().Select(s => new JHDataEntry(m_sPath + "\\" + s)));
            }
        }
        public void ReadTreeValues(DNC_DATAENTRY_PROPKIND kind) { }
    }

    public class JHDataEntryList : List<JHDataEntry>, IJHDataEntry2List
    {
        public JHDataEntryList(IEnumerable<JHDataEntry> p_items) : base(p_items) { }
    }
}
