/*
 * Wraps a generic OPC UA broker, created in the constructor, with Siemens controller access: Open
 * connects it and subscribes a fixed list of string node IDs in namespace 2, each with its own
 * change handler and sampling interval. Most getters never contact the server; they return scalar
 * fields or per-channel dictionaries keyed by the channel number parsed from p_sPath.
 * ReadStringValue and ReadStringValues read live values instead, routing indexed or PLC paths
 * through the server's ReadVar method. The GetMapped methods are pure helpers that turn raw
 * controller codes into labels or bits. Open must precede any reads, and Close detaches the
 * certificate handler and disconnects.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Opc.Ua;
using Opc.Ua.Client;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.OPC;

namespace Elleza.IXRORIO.Service.OPC.UA.Siemens
{
  public partial class OPCUASiemensBroker : IOPCUASiemensBroker, IOPCDiscoverable
  {

    #region Private Fields

    /// <summary>
    /// Set only by the two-argument constructor, so it stays null when the parameterless one is
    /// used.
    /// </summary>
    private string m_sParentName;
    private string m_sParentGuid;

    private double m_dActiveToolLength;
    private double m_dActiveToolRadius;
    private IOPCBroker m_broker;
    /// <summary>
    /// Upper bound of the 1-based loop in GetAlarms.
    /// </summary>
    private short m_shAlarmCount;
    private int m_iAlarmLastNumber;
    private string m_sBlockSkip;
    private short m_shChannelCount;
    private string m_sCoolantOnOff;
    private string m_sEmergencyStop;
    private string m_sGlobalUnit;
    private short m_shGlobalUserFrameCount;
    private string m_sLine;
    private string m_sLineNumber;
    private string m_sLineNumberPointer;
    /// <summary>
    /// Node of the server's ReadVar method, looked up lazily by ReadStringValue; while the lookup
    /// yields null it is retried on every call.
    /// </summary>
    private INode m_oReadVarNode;
    private string m_sProgramStop;
    private short m_shToolCount;
    /// <summary>
    /// Per-channel values are keyed by the channel number, which getters obtain by parsing p_sPath
    /// as an integer.
    /// </summary>
    private ConcurrentDictionary<int, short> m_dictActiveToolNumbers;
    private ConcurrentDictionary<int, string> m_dictActiveWorkOffsets;
    /// <summary>
    /// Keyed by alarm number; GetAlarmCode passes a short, which converts to the int key.
    /// </summary>
    private ConcurrentDictionary<int, short> m_dictAlarmCodes;
    private ConcurrentDictionary<int, short> m_dictAlarmStatuses;
    /// <summary>
    /// Outer key is the channel number, inner key the axis number, as read by GetAxisFeedrate.
    /// </summary>
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictAxisFeedrates;
    private ConcurrentDictionary<int, string> m_dictBlockNumbers;
    private ConcurrentDictionary<int, string> m_dictBlockSkips;
    private ConcurrentDictionary<int, string> m_dictControllerModes;
    private ConcurrentDictionary<int, string> m_dictCycleStatuses;
    private ConcurrentDictionary<int, string> m_dictDryRuns;
    private ConcurrentDictionary<int, string> m_dictFeedHolds;
    private ConcurrentDictionary<int, string> m_dictFeedrateOverrides;
    private ConcurrentDictionary<int, short> m_dictGeoAxisCounts;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictGeoAxisNames;
    /// <summary>
    /// Nested map: channel, then variable type, then variable name to its string value.
    /// </summary>
    private ConcurrentDictionary<int, ConcurrentDictionary<SiemensVariableType, ConcurrentDictionary<string, string>>> m_dictVariables;
    private ConcurrentDictionary<int, string> m_dictMachineAxisCounts;
    private ConcurrentDictionary<int, string> m_dictMainPrograms;
    private ConcurrentDictionary<int, string> m_dictMainProgramPaths;
    private ConcurrentDictionary<int, string> m_dictOptionalStops;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictParameters;
    private ConcurrentDictionary<int, string> m_dictPartCounts;
    private ConcurrentDictionary<int, string> m_dictPathFeedrates;
    private ConcurrentDictionary<int, bool> m_dictRapidFeedrateOverrides;
    private ConcurrentDictionary<int, string> m_dictRapidOverrides;
    private ConcurrentDictionary<int, string> m_dictRunningStates;
    private ConcurrentDictionary<int, string> m_dictSingleBlocks;
    private ConcurrentDictionary<int, short> m_dictSpindleCounts;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictSpindleDirections;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictSpindleLoads;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictSpindleOverrides;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictSpindleSpeeds;
    private ConcurrentDictionary<int, string> m_dictSubPrograms;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictToolBaseAbsolutePositionUnits;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictToolBaseAbsolutePositionValues;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictToolBaseMachinePositionUnits;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, string>> m_dictToolBaseMachinePositionValues;
    /// <summary>
    /// Channel, then index, to a queue of item strings such as GetConcurrentQueue builds from a
    /// braced, pipe-separated value.
    /// </summary>
    private ConcurrentDictionary<int, ConcurrentDictionary<int, ConcurrentQueue<string>>> m_dictToolOffsetItems;
    private ConcurrentDictionary<int, short> m_dictUserFrameCounts;
    private ConcurrentDictionary<int, ConcurrentDictionary<int, ConcurrentQueue<string>>> m_dictWorkOffsetItems;
    /// <summary>
    /// Fixed table of names, each paired with two integers; it is filled once in the constructor
    /// and not changed by the code here.
    /// </summary>
    private Dictionary<string, KeyValuePair<int, int>> m_dictTwoDimensionalVariables;
    #endregion

    /// <summary>
    /// Open attaches onInvalidCertificate to the inner broker's event of the same kind, and Close
    /// detaches it.
    /// </summary>
    public event EventHandler<InvalidCertificateArgs> InvalidCertificate;
    #region Constructors

    public OPCUASiemensBroker()
    {
      m_dActiveToolLength = 0;
      m_dActiveToolRadius = 0;
      m_shAlarmCount = 0;
      m_iAlarmLastNumber = 0;
      m_sBlockSkip = string.Empty;
      m_shChannelCount = 0;
      m_sCoolantOnOff = string.Empty;
      m_sEmergencyStop = string.Empty;
      m_sGlobalUnit = string.Empty;
      m_shGlobalUserFrameCount = 0;
      m_sLine = string.Empty;
      m_sLineNumber = string.Empty;
      m_sLineNumberPointer = string.Empty;
      m_sProgramStop = string.Empty;
      // Tool count starts at -1 rather than 0, so ToolCount reports -1 until a value has been
      // stored.
      m_shToolCount = -1;
      m_dictActiveToolNumbers = new ConcurrentDictionary<int, short>();
      m_dictActiveWorkOffsets = new ConcurrentDictionary<int, string>();
      m_dictAlarmCodes = new ConcurrentDictionary<int, short>();
      m_dictAlarmStatuses = new ConcurrentDictionary<int, short>();
      m_dictAxisFeedrates = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictBlockNumbers = new ConcurrentDictionary<int, string>();
      m_dictBlockSkips = new ConcurrentDictionary<int, string>();
      m_dictControllerModes = new ConcurrentDictionary<int, string>();
      m_dictCycleStatuses = new ConcurrentDictionary<int, string>();
      m_dictDryRuns = new ConcurrentDictionary<int, string>();
      m_dictFeedHolds = new ConcurrentDictionary<int, string>();
      m_dictFeedrateOverrides = new ConcurrentDictionary<int, string>();
      m_dictGeoAxisCounts = new ConcurrentDictionary<int, short>();
      m_dictGeoAxisNames = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictVariables = new ConcurrentDictionary<int, ConcurrentDictionary<SiemensVariableType, ConcurrentDictionary<string, string>>>();
      m_dictMachineAxisCounts = new ConcurrentDictionary<int, string>();
      m_dictMainPrograms = new ConcurrentDictionary<int, string>();
      m_dictMainProgramPaths = new ConcurrentDictionary<int, string>();
      m_dictOptionalStops = new ConcurrentDictionary<int, string>();
      m_dictParameters = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictPartCounts = new ConcurrentDictionary<int, string>();
      m_dictPathFeedrates = new ConcurrentDictionary<int, string>();
      m_dictRapidFeedrateOverrides = new ConcurrentDictionary<int, bool>();
      m_dictRapidOverrides = new ConcurrentDictionary<int, string>();
      m_dictRunningStates = new ConcurrentDictionary<int, string>();
      m_dictSingleBlocks = new ConcurrentDictionary<int, string>();
      m_dictSpindleCounts = new ConcurrentDictionary<int, short>();
      m_dictSpindleDirections = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictSpindleLoads = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictSpindleOverrides = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictSpindleSpeeds = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictSubPrograms = new ConcurrentDictionary<int, string>();
      m_dictToolBaseAbsolutePositionUnits = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictToolBaseAbsolutePositionValues = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictToolBaseMachinePositionUnits = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictToolBaseMachinePositionValues = new ConcurrentDictionary<int, ConcurrentDictionary<int, string>>();
      m_dictToolOffsetItems = new ConcurrentDictionary<int, ConcurrentDictionary<int, ConcurrentQueue<string>>>();
      m_dictUserFrameCounts = new ConcurrentDictionary<int, short>();
      m_dictWorkOffsetItems = new ConcurrentDictionary<int, ConcurrentDictionary<int, ConcurrentQueue<string>>>();
      m_dictTwoDimensionalVariables = new Dictionary<string, KeyValuePair<int, int>>
      {
        { "_SC_C97", new KeyValuePair<int, int>(1, 3) },
        { "_SC_TRACYL", new KeyValuePair<int, int>(98, 3) },
        { "_SC_TRANSM", new KeyValuePair<int, int>(1, 3) },
        { "_SC_ROT_AX", new KeyValuePair<int, int>(20, 2) },
        { "_SC_CHUCK", new KeyValuePair<int, int>(20, 1) },
        { "_WP", new KeyValuePair<int, int>(98, 10) },
        { "_KB", new KeyValuePair<int, int>(11, 6) },
        { "_TP", new KeyValuePair<int, int>(11, 9) },
        { "_TPW", new KeyValuePair<int, int>(11, 9) },
        { "_MT_EC_R", new KeyValuePair<int, int>(5, 4) },
        { "_MT_EC_L", new KeyValuePair<int, int>(5, 4) },
        { "_MEA_MKS", new KeyValuePair<int, int>(24, 4) },
        { "_MEA_MKS_OLD", new KeyValuePair<int, int>(24, 4) },
        { "_E_TR", new KeyValuePair<int, int>(19, 39) },
        { "_E_RT", new KeyValuePair<int, int>(1, 12) },
        { "_E_RPTM", new KeyValuePair<int, int>(1, 8) },
        { "_F_TCP_M", new KeyValuePair<int, int>(1, 2) }
      };
      // Every other member works through m_broker; because the two-argument constructor chains to
      // this one, both constructors get a broker.
      m_broker = OPCBrokerFactory.CreateOPCBroker(OPCType.UA, null);
    }

    /// <param name="p_sParentName"></param>
    /// <param name="p_sParentGuid"></param>
    public OPCUASiemensBroker(string p_sParentName, string p_sParentGuid) : this()
    {
      // Runs after this(), so the dictionaries and broker already exist when the parent details
      // are stored.
      this.m_sParentName = p_sParentName;
      this.m_sParentGuid = p_sParentGuid;
    }

    #endregion

    #region Public Properties
    public virtual short ChannelCount => m_shChannelCount;

    public virtual string GlobalUnit => m_sGlobalUnit;

    /// <summary>
    /// Asks the inner broker on each access rather than caching the connection state.
    /// </summary>
    public virtual bool IsConnected => m_broker.IsConnected();

    public virtual short ToolCount => this.m_shToolCount;

    #endregion

    #region Public Methods
    public virtual void Close()
    {
      // Close tolerates a missing broker, so it can be called safely more than once.
      if (m_broker != null)
      {
        // Removing the handler balances the += in Open, so repeated Open and Close cycles do not
        // stack duplicate handlers.
        m_broker.InvalidCertificate -= onInvalidCertificate;
        m_broker.Disconnect();
      }
    }

    public virtual IList Discover(Dictionary<string, string> p_dicSettings)
    {
      // Returns null when there is no inner broker.
      return m_broker?.Discover(p_dicSettings);
    }

    /// <param name="p_dictConnectionSettings"></param>
    /// <param name="p_bAutoAcceptCerts"></param>
    public virtual void Open(Dictionary<string, object> p_dictConnectionSettings, bool p_bAutoAcceptCerts)
    {
      // Attached before Connect so certificate problems raised while connecting reach the handler.
      m_broker.InvalidCertificate += onInvalidCertificate;
      // The second argument is always true; only the certificate auto-accept flag comes from the
      // caller.
      m_broker.Connect(p_dictConnectionSettings, true, p_bAutoAcceptCerts);

      // Each subscription takes a display name, the node ID "ns=2;s=" plus a query path, a
      // sampling interval in ms and a callback; emergency stop, line, line number, line number
      // pointer and program stop use 100 ms, all others 1000 ms.
      m_broker.SubscribeToItem("Active Tool Length", "ns=2;s=" + this.GetActiveToolLengthQuery(), 1000, onActiveToolLengthChange);
      m_broker.SubscribeToItem("Active Tool Radius", "ns=2;s=" + this.GetActiveToolRadiusQuery(), 1000, onActiveToolRadiusChange);
      m_broker.SubscribeToItem("Alarm Count", "ns=2;s=" + this.GetAlarmCountQuery(), 1000, onAlarmCountChange);
      m_broker.SubscribeToItem("Alarm Last Number", "ns=2;s=" + GetAlarmCodeQuery(), 1000, onAlarmLastNumberChange);
      m_broker.SubscribeToItem("Block Skip", "ns=2;s=" + GetBlockSkipQuery(), 1000, onBlockSkipChange);
      m_broker.SubscribeToItem("Channel Count", "ns=2;s=" + GetChannelCountQuery(), 1000, onChannelCountChange);
      m_broker.SubscribeToItem("Coolant On/Off", "ns=2;s=" + GetCoolantOnOffQuery(), 1000, onCoolantOnOffChange);
      m_broker.SubscribeToItem("Emergency Stop", "ns=2;s=" + GetEmergencyStopQuery(), 100, onEmergencyStopChange);
      m_broker.SubscribeToItem("Global Unit", "ns=2;s=" + GetGlobalUnitQuery(), 1000, onGlobalUnitChange);
      m_broker.SubscribeToItem("Global User Frame Count", "ns=2;s=" + GetGlobalUserFrameCountQuery(), 1000, onGlobalUserFrameCountChange);
      m_broker.SubscribeToItem("Line", "ns=2;s=" + GetLineQuery(), 100, onLineChange);
      m_broker.SubscribeToItem("Line Number", "ns=2;s=" + GetLineNumberQuery(), 100, onLineNumberChange);
      m_broker.SubscribeToItem("Line Number Pointer", "ns=2;s=" + GetLineNumberPointerQuery(), 100, onLineNumberPointerChange);
      m_broker.SubscribeToItem("Program Stop", "ns=2;s=" + GetProgramStopQuery(), 100, onProgramStopChange);
      m_broker.SubscribeToItem("Tool Count", "ns=2;s=" + GetToolCountQuery(), 1000, onToolCountChange);
    }

    /// <param name="ex"></param>
    public virtual bool IsOpcUaServerConnectionError(Exception ex)
    {
      // Reports false when there is no inner broker to classify the exception.
      return (m_broker != null) ? m_broker.IsOpcUaServerConnectionError(ex) : false;
    }

    public bool IsSubscriptionReady()
    {
      return m_broker.IsSubscriptionReady();
    }

    public string[] GetArray(string p_sValue)
    {
      // Null or empty input yields an empty array rather than one empty element.
      if (string.IsNullOrEmpty(p_sValue))
      {
        return new string[0];
      }

      // Braces are removed only when both are present. Example: "{ A | B |C}" becomes " A | B |C",
      // splits into " A ", " B ", "C" and trims to ["A","B","C"]; "{a||b}" keeps the empty middle
      // entry as "".
      if (p_sValue.StartsWith("{") && p_sValue.EndsWith("}"))
      {
        p_sValue = p_sValue.Substring(1, p_sValue.Length - 2);
      }

      var oStringArray = p_sValue?.Split(new string[] { "|" }, StringSplitOptions.None);

      return oStringArray?.Select(x => x.Trim())
                         .ToArray();
    }

    public ConcurrentQueue<string> GetConcurrentQueue(string p_sValue)
    {
      // The queue holds the elements in array order, so dequeuing returns them left to right.
      return new ConcurrentQueue<string>(this.GetArray(p_sValue));
    }

    /// <param name="p_sPath"></param>
    public string ReadStringValue(string p_sPath)
    {
      // Looked up only once a call finds it missing, so the first read pays the cost of the
      // lookup.
      if (m_oReadVarNode == null)
      {
        m_oReadVarNode = m_broker?.FindNode("ns=2;s=/Methods/ReadVar");
      }

      string oResult;

      // Paths containing "[" or starting with "/Plc/" are read by calling ReadVar with the path as
      // its only argument; if the ReadVar node could not be found, they fall back to a direct node
      // read. Status outputs are discarded in both branches.
      if ((p_sPath.Contains("[") || p_sPath.StartsWith("/Plc/")) && m_oReadVarNode != null)
      {
        oResult = m_broker?.CallFromMapping("ns=2;s=/Methods/ReadVar", "ns=2;s=/Methods", new object[] { p_sPath }, out _);
      }
      else
      {
        oResult = m_broker?.ReadFromMapping("ns=2;s=" + p_sPath, out _);
      }

      // prevent the value from "True" and "False" and simply use "1" and "0".
      if (bool.TryParse(oResult, out var oResultBoolean))
      {
        // bool.TryParse fails on null and on numeric text, so those results pass through
        // unchanged; only "True"/"False" in any case become "1"/"0".
        oResult = oResultBoolean ? "1" : "0";
      }

      return oResult;
    }

    public List<string> ReadStringValues(List<string> p_lstPaths)
    {
      // Batch read with the namespace prefix added to each path; unlike ReadStringValue it applies
      // no ReadVar routing and no boolean conversion.
      return m_broker.ReadFromMapping(p_lstPaths.Select(x => "ns=2;s=" + x).ToList(), out _);
    }

    public string GetActiveToolDiameter(string p_sPath)
    {
      // Ignores p_sPath and doubles the cached radius: a radius of 2.5 gives "5". ToString uses
      // the current culture, so fractional results may use a comma separator.
      return (this.m_dActiveToolRadius * 2).ToString();
    }

    public string GetActiveToolLength(string p_sPath)
    {
      // Ignores p_sPath; returns the cached length formatted with the current culture.
      return this.m_dActiveToolLength.ToString();
    }

    public string GetActiveToolNumber(string p_sPath)
    {
      return getValueFromDictionary(p_sPath, this.m_dictActiveToolNumbers);
    }

    public string GetActiveWorkOffset(string p_sPath)
    {
      return getValueFromDictionary(p_sPath, this.m_dictActiveWorkOffsets);
    }

    public string GetAlarmCode(short p_shAlarmNum)
    {
      // Unknown alarm numbers yield an empty string instead of throwing.
      return !this.m_dictAlarmCodes.ContainsKey(p_shAlarmNum) ?
        string.Empty :
        this.m_dictAlarmCodes[p_shAlarmNum].ToString();
    }

    public List<string> GetAlarms()
    {
      // Copying the count fixes the loop bound even if the field changes mid-loop. Alarms are
      // numbered from 1, so a count of 3 queries alarms 1, 2 and 3, a count of 0 or less yields an
      // empty list, and missing codes appear as empty strings.
      var tempAlarmCount = this.m_shAlarmCount;
      var alarms = new List<string>();

      for (short i = 1; i <= tempAlarmCount; i++)
      {
        alarms.Add(this.GetAlarmCode(i));
      }

      return alarms;
    }

    public string GetAlarmStatus(short p_shAlarmNum)
    {
      return !this.m_dictAlarmStatuses.ContainsKey(p_shAlarmNum) ?
        string.Empty :
        this.m_dictAlarmStatuses[p_shAlarmNum].ToString();
    }

    public string GetAxisFeedrate(string p_sPath, int p_iAxisNum)
    {
      // p_sPath must be the channel number as text; a non-numeric path, an unknown channel or an
      // unknown axis all yield an empty string.
      if (
        !int.TryParse(p_sPath, out int iChannelNum)
        || !this.m_dictAxisFeedrates.ContainsKey(iChannelNum)
        || !this.m_dictAxisFeedrates[iChannelNum].ContainsKey(p_iAxisNum)
      )
      {
        return string.Empty;
      }

      return this.m_dictAxisFeedrates[iChannelNum][p_iAxisNum];
    }

    public string GetBlockNumber(string p_sPath)
    {
      return getValueFromDictionary(p_sPath, this.m_dictBlockNumbers);
    }

    public string GetBlockSkip(string p_sPath)
    {
      // Block skip is one value shared by all channels, so p_sPath is ignored; coolant and
      // emergency stop below work the same way.
      return this.m_sBlockSkip;
    }

    public string GetControllerMode(string p_sPath)
    {
      return getValueFromDictionary(p_sPath, this.m_dictControllerModes);
    }

    public string GetCoolantOnOff(string p_sPath)
    {
      return this.m_sCoolantOnOff;
    }

    public string GetCycleStatus(string p_sPath)
    {
      // Strips the line number, and separately the line number pointer, from the current line to
      // isolate the command text.
      var tempLineWithoutLineNumber =
        GetLineWithoutLineNumber(this.m_sLine, this.m_sLineNumber);

      var tempLineWithoutLineNumberPointer =
        GetLineWithoutLineNumber(this.m_sLine, this.m_sLineNumberPointer);

      // Exact, case-sensitive comparison: "N120 M01" with line number "N120" leaves "M01" and
      // matches, while "M01 X0" does not.
      var isM1 = tempLineWithoutLineNumber == "M1"
              || tempLineWithoutLineNumberPointer == "M1"
              || tempLineWithoutLineNumber == "M01"
              || tempLineWithoutLineNumberPointer == "M01";

      var isM0 = tempLineWithoutLineNumber == "M0"
              || tempLineWithoutLineNumberPointer== "M0"
              || tempLineWithoutLineNumber == "M00"
              || tempLineWithoutLineNumberPointer == "M00";

      var optStopState = isM1 || isM0;

      // A programmed stop (M0/M00 or M1/M01) overrides the cached status and reports "0" (not
      // cycling).
      if (optStopState)
      {
        return "0"; // not cycle
      }

      return getValueFromDictionary(p_sPath, this.m_dictCycleStatuses);
    }

    public string GetDryRun(string p_sPath)
    {
      return getValueFromDictionary(p_sPath, this.m_dictDryRuns);
    }

    public string GetEmergencyStop(string p_sPath)
    {
      return this.m_sEmergencyStop;
    }

    public string GetFeedHold(string p_sPath)
    {
      return getValueFromDictionary(p_sPath, this.m_dictFeedHolds);
    }

    public string GetFeedrateOverride(string p_sPath)
    {
      return getValueFromDictionary(p_sPath, this.m_dictFeedrateOverrides);
    }

    public Dictionary<int, string> GetGeoAxes(string p_sPath)
    {
      var dictGeoAxes = new Dictionary<int, string>();
      // GetGeoAxisCount uses short.Parse, so text that is not a valid short makes this method
      // throw before any names are read.
      var shGeoAxisCount = GetGeoAxisCount(p_sPath);

      if (
        shGeoAxisCount > 0
        && int.TryParse(p_sPath, out int iChannelNum)
      )
      {
        // The values are taken in axis-number order and indexed up to the axis count or the number
        // of stored names, whichever is smaller.
        var values = this.m_dictGeoAxisNames.TryGetValue(iChannelNum, out var dictNames)
          ? dictNames.OrderBy(x => x.Key).Select(x => x.Value).ToArray()
          : new string[0];

        for (short i = 0; i < shGeoAxisCount && i < values.Length; i++)
        {
          // Keys are 1-based positions in sorted order, and filtered names leave gaps: names X, Y,
          // SP1 with a count of 3 give {1:X, 2:Y}, because "SP1" starts with "S" (case-sensitive).
          var sName = values[i];
          if (sName != null && !string.IsNullOrEmpty(sName.Trim()) && !sName.Equals("null", StringComparison.CurrentCultureIgnoreCase) && !sName.StartsWith("S"))
            dictGeoAxes.Add(i + 1, sName);
        }
      }

      return dictGeoAxes;
    }

    public virtual short GetGeoAxisCount(string p_sPath)
    {
      // short.Parse throws on null, empty or non-numeric text rather than returning 0.
      return short.Parse(getValueFromDictionary(p_sPath, this.m_dictGeoAxisCounts));
    }

    public string GetLine(string p_sPath)
    {
      // Trimmed copy of the cached line; a null line stays null.
      return this.m_sLine?.Trim();
    }

    public string GetLineNumber(string p_sPath)
    {
      // Falls back to the line number pointer when the line number is blank or the literal
      // "(null)".
      if (string.IsNullOrWhiteSpace(this.m_sLineNumber) || this.m_sLineNumber == "(null)")
      {
        return this.m_sLineNumberPointer?.Trim();
      }
      else
      {
        return this.m_sLineNumber?.Trim();
      }
    }

    public string GetLineNumberFromCurrentBlock(string p_value)
    {
      if (!string.IsNullOrWhiteSpace(p_value))
      {
        string trimmedValue = p_value.Trim();

        // Only a leading N or n counts as a line number; any other first character gives "NONE".
        if (trimmedValue.Substring(0, 1).ToUpper() == "N")
        {
          // n starts after the letter and grows by one per following digit, stopping at the first
          // non-digit. Example: "N0120 G1" returns "N0120", "n12x" returns "n12" in its original
          // case, and a lone "N" returns "N".
          var n = 1;
          foreach (var c in trimmedValue.Substring(n).ToCharArray())
          {

            if (!Char.IsDigit(c))
            {
              // no further checks needed, it's an N identifier
              break;
            }
            n++;
          }

          return trimmedValue.Substring(0, n);
        }

      }

      // Null, empty and whitespace-only input also return "NONE".
      return "NONE";
    }

    public string GetLineWithoutLineNumber(string p_sLine, string p_sLineNumber)
    {
      // Plain prefix match: "N10 G0" with "N10" gives "G0", a null number returns the line
      // unchanged, and "N100 M1" with "N10" gives "0 M1".
      return p_sLineNumber != null && p_sLine.StartsWith(p_sLineNumber)
        ? p_sLine.Substring(p_sLineNumber.Length).Trim()
        : p_sLine;
    }

    public short GetMachineAxisCount(string p_sPath)
    {
      // Returns 0 for a non-numeric path, an unknown channel, or a stored value that does not
      // parse as a short.
      if (
        !int.TryParse(p_sPath, out int iChannelNum)
        || !this.m_dictMachineAxisCounts.ContainsKey(iChannelNum)
      )
      {
        return 0;
      }

      return !short.TryParse(this.m_dictMachineAxisCounts[iChannelNum], out short iAxisCount)
        ? (short)0
        : iAxisCount;
    }

    public string GetMainProgram(string p_sPath)
    {
      return getValueFromDictionary(p_sPath, this.m_dictMainPrograms);
    }

    public string GetMainProgramPath(string p_sPath)
    {
      return getValueFromDictionary(p_sPath, this.m_dictMainProgramPaths);
    }

    public string GetMappedControllerMode(string p_sControllerMode)
    {
      // Codes 0, 1 and 2 are named; any other code, including null, is returned unchanged.
      switch (p_sControllerMode)
      {
        case "0":
          return "Jog";
        case "1":
          return "MDI";
        case "2":
          return "Automatic";
        default:
          return p_sControllerMode;
      }
    }

    public string GetMappedCoolantMode(string p_sDBB195)
    {
      byte shCoolantOnOff;
      // The text must parse as a byte (0–255); "5" gives 5 & 1 = "1", "6" gives "0", and "300" or
      // non-numeric text give "0".
      return byte.TryParse(p_sDBB195, out shCoolantOnOff)
        ? (shCoolantOnOff & 1).ToString() // mask to get bit0 -> 0000 0001
        : "0";
    }

    public string GetMappedCycleStatus(string p_sCycleStatus)
    {
      // Only the exact code "2" counts as cycling; every other value, including null, is "Not
      // Cycling".
      return p_sCycleStatus == "2" ? "Cycling" : "Not Cycling";
    }

    public string GetMappedCycleStatusOnOff(string p_sCycleStatus)
    {
      // Same rule as GetMappedCycleStatus, returned as "1" or "0".
      return p_sCycleStatus == "2" ? "1" : "0";
    }

    public string GetMappedEstopState(string p_sEstopState)
    {
      // Codes "0" and "1" are named; any other non-null code is returned unchanged.
      switch (p_sEstopState)
      {
        case "0":
          return "Standby";
        case "1":
          return "Engaged";
        default:
          return p_sEstopState.ToString();
      }
    }

    public string GetMappedRunState(string p_sRunState)
    {
      // Codes 0, 1, 2 and 4 are named; "3" and any other value pass through unchanged.
      switch (p_sRunState)
      {
        case "0":
          return "Reset";
        case "1":
          return "Hold";
        case "2":
          return "Start";
        case "4":
          return "Stop";
        default:
          return p_sRunState;
      }
    }

    public string GetMappedSpindleDirection(string p_sSpindleDirection)
    {
      // Unlike the other mappings, unrecognized codes become "Unknown" instead of passing through.
      switch (p_sSpindleDirection)
      {
        case "0":
          return "CW";
        case "1":
          return "CCW";
        case "2":
          return "Idle";
        default:
          return "Unknown";
      }
    }

    public string GetMappedSpindleStopState(int p_sSpindleStates)
    {
      // Example: 65536 (bit 16 set) gives "1", 65535 gives "0"; the mask keeps the result at 0 or
      // 1 even for negative input.
      return ((p_sSpindleStates >> 16) & 1).ToString();  // right shift 16, then mask to get  bit0 -> 0000 0001
    }

    public string GetMappedUnit(int p_iUnit)
    {
      // Codes 0 to 4 are named; any other number is returned as its decimal text.
      switch (p_iUnit)
      {
        case 0:
          return "mm";
        case 1:
          return "inch";
        case 2:
          return "deg";
        case 3:
          return "indexing pos";
        case 4:
          return "user-defined";
        default:
          return p_iUnit.ToString();
      }
    }

    public string GetMappedWorkOffsetName(string p_sWorkOffsetIndex)
    {
      // Non-numeric input yields an empty string, as do negative values and values above 99.
      if (!int.TryParse(p_sWorkOffsetIndex, out int iTempIndex))
      {
        return string.Empty;
      }

      if (iTempIndex == 0)
      {
        return "G500";
      }
      else if (iTempIndex >= 1 && iTempIndex <= 4)
      {
        // Indices 1 to 4 map to G54 to G57, so 3 gives "G56".
        return string.Format("G{0}", 53 + iTempIndex);
      }
      else if (iTempIndex >= 5 && iTempIndex <= 99)
      {
        // Indices 5 to 99 map to G505 to G599, so 7 gives "G507".
        return string.Format("G{0}", 500 + iTempIndex);
      }

      return string.Empty;
    }

    public string GetOptionalStop(string p_sPath)
    {
      return getValueFromDictionary(p_sPath, this.m_dictOptionalStops);
    }

    public string GetOptionalStopButtonEngaged(string p_sPath)
    {
      // Reads the same dictionary as GetOptionalStop, so both return identical values.
      return getValueFromDictionary(p_sPath, this.m_dictOptionalStops);
    }

    public string GetOptionalStopState(string p_sPath)
    {
      var tempLineWithoutLineNumber =
        GetLineWithoutLineNumber(this.m_sLine, this.m_sLineNumber);

      var tempLineWithoutLineNumberPointer =
        GetLineWithoutLineNumber(this.m_sLine, this.m_sLineNumberPointer);

      // Only M1/M01 count here, unlike GetCycleStatus, which also treats M0/M00 as a stop.
      var isOptionalStopState =
           tempLineWithoutLineNumber == "M1"
        || tempLineWithoutLineNumber == "M01"
        || tempLineWithoutLineNumberPointer == "M1"
        || tempLineWithoutLineNumberPointer == "M01";

      return isOptionalStopState ? "Stopped" : "Not Stopped";
    }

    public IEnumerable<string> GetParameters(string p_sPath)
    {
      // For a valid channel the result is a deferred, key-ordered query over the live dictionary,
      // so it reflects changes made before it is enumerated; an invalid channel yields an empty
      // queue.
      return !int.TryParse(p_sPath, out int iChannelNum) || !this.m_dictParameters.ContainsKey(iChannelNum)
        ? new ConcurrentQueue<string>()
        : this.m_dictParameters[iChannelNum].OrderBy(x => x.Key).Select(x => x.Value);
    }

    public string GetPartCount(string p_sPath)
    {
      // Per-channel part count, looked up by the channel parsed from p_sPath.
      return getValueFromDictionary(p_sPath, this.m_dictPartCounts);
    }

    public string GetPathFeedrate(string p_sPath)
    {
      // Per-channel path feedrate, looked up by the channel parsed from p_sPath.
      return getValueFromDictionary(p_sPath, this.m_dictPathFeedrates);
    }

    #endregion
  }
}
