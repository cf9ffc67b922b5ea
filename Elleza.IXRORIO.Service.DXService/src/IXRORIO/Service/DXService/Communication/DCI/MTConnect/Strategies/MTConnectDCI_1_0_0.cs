/*
 * Reads machine-state values from an MTConnect-style XML document (element prefix "mt") and
 * returns them in dictionaries keyed by path name. Every Get…ForPaths override takes the same
 * three arguments: a tool list, from which getXmlTools extracts the root XML node and a namespace
 * manager; the paths to report; and a version string that is passed to the Alarm, AxisFeedrate and
 * AxisPositions factories. Many scalar values come from the shared helpers getValuesFromPaths,
 * getValuesFromController or getValuesFromCoolant, called with an XPath. Some of those results are
 * then turned into "1"/"0" flags or text, or passed through a getMapped… helper. Methods that walk
 * the XML themselves use two levels of try: a failure for one path gives only that path a fallback
 * built on UNKNOWN_VALUE, while a failure before the loop gives every requested path the fallback,
 * and both cases are logged through DXLogger.Equipment.
 */
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.MTConnect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies
{
  /// <summary>
  /// Supplies the per-path queries of AMTConnectDCIStrategy by reading XML taken from the tool list
  /// on each call. Its own constructor only forwards arguments, so every field it uses, such as
  /// m_sParentName and m_sParentGuid, comes from the base class.
  /// </summary>
  public class MTConnectDCI_1_0_0
    : AMTConnectDCIStrategy
  {
    /// <summary>
    /// Hands the maps, host, port, device name and parent name and guid unchanged to the base
    /// constructor and does nothing else.
    /// </summary>
    public MTConnectDCI_1_0_0(
      IEnumerable<CStringDictionaryWDC> p_maps,
      string p_host,
      int p_port,
      string p_deviceName,
      string p_sParentName,
      string p_sParentGuid)
      : base(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid)
    {
    }

    /// <summary>
    /// Builds one alarm list per requested path. Alarms are read straight from Alarm elements; only
    /// the fallback entries are made through AlarmFactory with p_version.
    /// </summary>
    public override Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // This outer try mainly guards getXmlTools. If it throws, or anything else escapes the
      // per-path handling, the catch below gives every path a single unknown alarm.
      try
      {
        getXmlTools(p_lstTools, out XmlNode xmlNode, out XmlNamespaceManager manager);
        Dictionary<string, List<Alarm>> dictionary = new Dictionary<string, List<Alarm>>();
        foreach (string lstPath in p_lstPaths)
        {
          List<Alarm> alarmList = new List<Alarm>();
          try
          {
            // ".//" searches all descendants of the root for Events/Alarm without using lstPath,
            // so every path receives the same alarms in a freshly built list. For example, two
            // paths and three Alarm elements give two keys, each holding its own list of three
            // Alarm objects.
            foreach (XmlNode selectNode in xmlNode.SelectNodes(".//mt:Events/mt:Alarm", manager))
            {
              // The nativeCode attribute becomes the alarm code and the element text its message.
              // When the attribute is absent, the code is null rather than UNKNOWN_VALUE.
              string code = selectNode?.Attributes.GetNamedItem("nativeCode")?.Value;
              string innerText = selectNode?.InnerText;
              alarmList.Add(new Alarm(code, innerText));
            }
          }
          catch (Exception ex)
          {
            // Any alarms collected for this path before the failure are dropped and replaced by
            // one alarm whose code and text are both UNKNOWN_VALUE.
            Alarm alarm = new AlarmFactory(p_version).Create(Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE, Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE);
            alarmList = new List<Alarm>() { alarm };
            DXLogger.Equipment("Error returning active alarm for path \"" + lstPath + "\": " + ex.Message + ".", this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
          }
          // Paths are expected to be distinct. Add throws on a repeated path, and because this
          // call sits outside the per-path try, the exception reaches the outer catch, whose own
          // Add loop throws again and so leaves the method.
          dictionary.Add(lstPath, alarmList);
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        // One factory serves all paths, but each path gets its own fallback list and alarm object.
        AlarmFactory alarmFactory = new AlarmFactory(p_version);
        Dictionary<string, List<Alarm>> dictionary = new Dictionary<string, List<Alarm>>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, new List<Alarm>() { alarmFactory.Create(Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE, Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE) });
        DXLogger.Equipment("Error returning active alarms: " + ex.Message, this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
        return dictionary;
      }
    }

    /// <summary>
    /// Returns, per path, one AxisFeedrate per AxisFeedrate sample found under the linear
    /// components.
    /// </summary>
    public override Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      AxisFeedrateFactory axisFeedrateFactory = new AxisFeedrateFactory(p_version);
      // The fallback list is built before the try so both catch blocks can use it. Every failed
      // path is handed this same list instance, so changing it through one key changes it for all
      // of them.
      AxisFeedrate axisFeedrate = axisFeedrateFactory.Create(Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE, Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE);
      List<AxisFeedrate> axisFeedrateList1 = new List<AxisFeedrate>() { axisFeedrate };
      try
      {
        getXmlTools(p_lstTools, out XmlNode xmlNode, out XmlNamespaceManager manager);
        Dictionary<string, List<AxisFeedrate>> dictionary = new Dictionary<string, List<AxisFeedrate>>();
        foreach (string lstPath in p_lstPaths)
        {
          List<AxisFeedrate> axisFeedrateList2 = new List<AxisFeedrate>();
          try
          {
            // Linear components are looked up across the whole document, not per path, so each
            // successful path gets the same sequence of feed rates.
            XmlNodeList linearComponents = MTConnectBroker.GetLinearComponents(xmlNode, manager);
            // When no linear components exist, continue skips the Add at the end of the loop body,
            // so that path has no key in the result at all, neither empty nor unknown.
            if (linearComponents == null || linearComponents.Count == 0)
              continue;
            foreach (XmlNode xmlNode1 in linearComponents)
            {
              string component = xmlNode1.Attributes?.GetNamedItem("component")?.Value;
              string name = xmlNode1.Attributes?.GetNamedItem("name")?.Value;
              // The XPath is relative to the linear component, so only that component's own
              // Samples are read.
              XmlNodeList xmlNodeList = xmlNode1.SelectNodes("./mt:Samples/mt:AxisFeedrate", manager);
              if (xmlNodeList != null)
              {
                if (xmlNodeList.Count != 0)
                {
                  foreach (object obj in xmlNodeList)
                  {
                    // The raw element text is kept as the value. The name attribute labels the
                    // axis, and "mm/sec" is appended with no conversion or space, so "25.4"
                    // becomes "25.4mm/sec" and empty text becomes just "mm/sec".
                    string innerText = ((XmlNode)obj).InnerText;
                    decimal result;
                    decimal.TryParse(innerText, out result);
                    axisFeedrateList2.Add(axisFeedrateFactory.Create(name, innerText + "mm/sec"));
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            // Feed rates already gathered for this path are discarded in favour of the shared
            // single-unknown list.
            axisFeedrateList2 = axisFeedrateList1;
            DXLogger.Equipment("Error returning axis feed rates for path \"" + lstPath + "\": " + ex.Message + ".", this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
          }
          dictionary.Add(lstPath, axisFeedrateList2);
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        // Reached when getXmlTools or the loop fails as a whole. Every path maps to the one shared
        // fallback list.
        Dictionary<string, List<AxisFeedrate>> dictionary = new Dictionary<string, List<AxisFeedrate>>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, axisFeedrateList1);
        DXLogger.Equipment("Error returning axis feed rates: " + ex.Message, this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
        return dictionary;
      }
    }

    public override Dictionary<string, string> GetAxisFeedTypesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./NULL", "axis feed types");
    }

    /// <summary>
    /// Fills the result from getAxisPositions. Its keys come from the Path of each returned
    /// PositionsPath, not directly from p_lstPaths.
    /// </summary>
    public override Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // The fallback holds one AxisPositions whose Axis is UNKNOWN_VALUE, and the same list
      // instance is shared by every key that falls back.
      AxisPositionsFactory axisPositionsFactory = new AxisPositionsFactory(p_version);
      AxisPositions positions = axisPositionsFactory.Create();
      positions.Axis = Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE;
      List<AxisPositions> axisPositionsList = new List<AxisPositions>() { positions };
      try
      {
        Dictionary<string, List<AxisPositions>> dictionary = new Dictionary<string, List<AxisPositions>>();
        // Here the dictionary exists before getXmlTools runs, but a failure there still goes to
        // the outer catch, which builds a new dictionary.
        this.getXmlTools(p_lstTools, out XmlNode xmlNode, out XmlNamespaceManager manager);
        foreach (string lstPath in p_lstPaths)
        {
          try
          {
            // getAxisPositions receives the full path list on every pass, so with n paths it runs
            // n times and rewrites the same keys. The indexer, unlike Add, lets those repeated
            // writes overwrite instead of throw, and ToList gives each key its own list copy.
            foreach (PositionsPath positionsPath in this.getAxisPositions(xmlNode, manager, p_lstPaths, p_version))
              dictionary[((PathBase)positionsPath).Path] = ((IEnumerable<AxisPositions>)positionsPath.AxisPositions).ToList<AxisPositions>();
          }
          catch (Exception ex)
          {
            // Only the path of the failing pass is set to the fallback. Keys already written by an
            // earlier successful pass keep their values unless this path is one of them.
            dictionary[lstPath] = axisPositionsList;
            DXLogger.Equipment("Error returning axis positions for path: \"" + lstPath + "\": " + ex.Message + ".", this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
          }
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        // Unlike the per-path code above, this uses Add, so a repeated path in p_lstPaths throws
        // out of the catch.
        Dictionary<string, List<AxisPositions>> dictionary = new Dictionary<string, List<AxisPositions>>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, axisPositionsList);
        DXLogger.Equipment("Error returning axis positions: " + ex.Message, this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
        return dictionary;
      }
    }

    public override Dictionary<string, string> GetBlockNumbersForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // The predicate accepts LineNumber elements that have no subType or the subType ABSOLUTE, so
      // an element with another subType, such as INCREMENTAL, is not matched.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:LineNumber[not(@subType) or @subType='ABSOLUTE']", "block numbers");
    }

    public override Dictionary<string, string> GetBlockSkipsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      return new Dictionary<string, string>();
    }

    /// <summary>
    /// Reads raw ControllerMode text per path, then replaces each value with its
    /// getMappedControllerMode result.
    /// </summary>
    public override Dictionary<string, string> GetControllerModesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      try
      {
        Dictionary<string, string> dictionary = this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:ControllerMode", "controller modes");
        // Each ElementAt call starts a new enumeration, so assigning through the indexer between
        // calls disturbs no live enumerator. Only existing keys are assigned, so the count and key
        // order stay fixed while the loop runs.
        for (int index = 0; index < dictionary.Count; ++index)
        {
          KeyValuePair<string, string> keyValuePair = dictionary.ElementAt<KeyValuePair<string, string>>(index);
          dictionary[keyValuePair.Key] = this.getMappedControllerMode(keyValuePair.Value);
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        // Also reached when a mapping call throws. In that case any values already mapped are
        // discarded and every path reports UNKNOWN_VALUE.
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE);
        DXLogger.Equipment("Error returning controller modes: " + ex.Message, this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
        return dictionary;
      }
    }

    public override Dictionary<string, string> GetCoolantOnOffsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Any non-empty Flow value counts as on. For example, "12.5" or "0" gives "1", while an
      // empty or null value gives "0".
      return this.getValuesFromCoolant(p_lstTools, p_lstPaths, "./mt:Samples/mt:Flow", "coolant on/offs").ToDictionary<KeyValuePair<string, string>, string, string>((Func<KeyValuePair<string, string>, string>)(x => x.Key), (Func<KeyValuePair<string, string>, string>)(y => !string.IsNullOrEmpty(y.Value) ? "1" : "0"));
    }

    /// <summary>
    /// Reports "Cycling" only when the path's Execution event reads exactly "ACTIVE". Any other
    /// value, or a missing Execution element, gives "Not Cycling".
    /// </summary>
    public override Dictionary<string, string> GetCycleStatusesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      try
      {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        this.getXmlTools(p_lstTools, out XmlNode xmlNode, out XmlNamespaceManager manager);
        foreach (string lstPath in p_lstPaths)
        {
          string str;
          try
          {
            // The lookup is scoped to the component returned for lstPath. If this throws for one
            // path, only that path reports UNKNOWN_VALUE.
            str = MTConnectBroker.GetPathComponent(xmlNode, manager, lstPath).SelectSingleNode("./mt:Events/mt:Execution", manager)?.InnerText == "ACTIVE" ? "Cycling" : "Not Cycling";
          }
          catch (Exception ex)
          {
            str = Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE;
            DXLogger.Equipment("Error returning cycle status for path \"" + lstPath + "\": " + ex.Message + ".", this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
          }
          dictionary.Add(lstPath, str);
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        // Used when getXmlTools or the loop as a whole fails. Every path then reports
        // UNKNOWN_VALUE.
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE);
        DXLogger.Equipment("Error returning cycle statuses: " + ex.Message, this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
        return dictionary;
      }
    }

    public override Dictionary<string, string> GetDryRunsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // The comparison is exact and case-sensitive: only "ON" gives "1", while "OFF", "on", null
      // or UNKNOWN_VALUE give "0". ToDictionary keeps the helper's keys, which are already unique.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:ControllerModeOverride[@subType='DRY_RUN']", "dry runs").ToDictionary<KeyValuePair<string, string>, string, string>((Func<KeyValuePair<string, string>, string>)(x => x.Key), (Func<KeyValuePair<string, string>, string>)(y => y.Value == "ON" ? "1" : "0"));
    }

    public override Dictionary<string, string> GetOptionalStopsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // The OPTIONAL_STOP override is reduced to a flag with the same "ON" rule used for dry runs.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:ControllerModeOverride[@subType='OPTIONAL_STOP']", "optional stops").ToDictionary<KeyValuePair<string, string>, string, string>((Func<KeyValuePair<string, string>, string>)(x => x.Key), (Func<KeyValuePair<string, string>, string>)(y => y.Value == "ON" ? "1" : "0"));
    }

    public override Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Uses the same XPath and mapping as GetOptionalStopsForPaths, so both return the same flags
      // for the same XML.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:ControllerModeOverride[@subType='OPTIONAL_STOP']", "optional stop button engaged").ToDictionary<KeyValuePair<string, string>, string, string>((Func<KeyValuePair<string, string>, string>)(x => x.Key), (Func<KeyValuePair<string, string>, string>)(y => y.Value == "ON" ? "1" : "0"));
    }

    public override Dictionary<string, string> GetOptionalStopStatesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Builds on the optional-stop flags: "ON" becomes "1" and then "Stopped", and every other
      // value becomes "Not Stopped".
      return this.GetOptionalStopsForPaths(p_lstTools, p_lstPaths, p_version).ToDictionary<KeyValuePair<string, string>, string, string>((Func<KeyValuePair<string, string>, string>)(x => x.Key), (Func<KeyValuePair<string, string>, string>)(y => y.Value == "1" ? "Stopped" : "Not Stopped"));
    }

    public override Dictionary<string, string> GetSingleBlocksForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // SINGLE_BLOCK override text becomes "1" only for exactly "ON", and "0" otherwise.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:ControllerModeOverride[@subType='SINGLE_BLOCK']", "block skips").ToDictionary<KeyValuePair<string, string>, string, string>((Func<KeyValuePair<string, string>, string>)(x => x.Key), (Func<KeyValuePair<string, string>, string>)(y => y.Value == "ON" ? "1" : "0"));
    }

    public override Dictionary<string, string> GetEstopStatesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      try
      {
        // Unlike most scalar queries, this reads through getValuesFromController. Each raw
        // EmergencyStop value is then mapped by getMappedEstopState in the same index loop used
        // for controller modes.
        Dictionary<string, string> dictionary = this.getValuesFromController(p_lstTools, p_lstPaths, "./mt:Events/mt:EmergencyStop", "estop states");
        for (int index = 0; index < dictionary.Count; ++index)
        {
          KeyValuePair<string, string> keyValuePair = dictionary.ElementAt<KeyValuePair<string, string>>(index);
          dictionary[keyValuePair.Key] = this.getMappedEstopState(keyValuePair.Value);
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE);
        DXLogger.Equipment("Error returning estop states: " + ex.Message, this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
        return dictionary;
      }
    }

    public override Dictionary<string, string> GetFeedrateOverridesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Takes only PathFeedrateOverride elements whose subType is PROGRAMMED, returning the raw
      // value text without conversion.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:PathFeedrateOverride[@subType='PROGRAMMED']", "feedrate overrides");
    }

    public override Dictionary<string, string> GetLinesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Block text is read through getValuesFromController rather than getValuesFromPaths.
      return this.getValuesFromController(p_lstTools, p_lstPaths, "./mt:Events/mt:Block", "lines");
    }

    public override Dictionary<string, string> GetLineNumbersForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:LineLabel", "line numbers");
    }

    public override Dictionary<string, string> GetMainProgramsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Matches Program elements with no subType or the subType MAIN. GetProgramNamesForPaths uses
      // the identical query.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:Program[not(@subType) or @subType='MAIN']", "main programs");
    }

    public override Dictionary<string, string> GetPathFeedRatesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Takes the ACTUAL PathFeedrate sample, or one without a subType, as raw text without unit
      // conversion.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Samples/mt:PathFeedrate[not(@subType) or @subType='ACTUAL']", "path feed rates");
    }

    public override Dictionary<string, string> GetProgramNamesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Same XPath as GetMainProgramsForPaths, so both return the same strings.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:Program[not(@subType) or @subType='MAIN']", "program names");
    }

    public override Dictionary<string, string> GetProgramStopsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Only the exact Execution value "PROGRAM_STOPPED" gives "1". "ACTIVE", "READY" or a missing
      // value all give "0".
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:Execution", "program stops").ToDictionary<KeyValuePair<string, string>, string, string>((Func<KeyValuePair<string, string>, string>)(x => x.Key), (Func<KeyValuePair<string, string>, string>)(y => y.Value == "PROGRAM_STOPPED" ? "1" : "0"));
    }

    public override Dictionary<string, string> GetRapidOverridesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Selects the RAPID subtype of PathFeedrateOverride, the counterpart of PROGRAMMED in
      // GetFeedrateOverridesForPaths.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:PathFeedrateOverride[@subType='RAPID']", "rapid overrides");
    }

    public override Dictionary<string, string> GetRunningStatesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      try
      {
        // Uses the same Execution values read for program stops and cycle status, translated here
        // by getMappedRunningState.
        Dictionary<string, string> dictionary = this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:Execution", "running states");
        for (int index = 0; index < dictionary.Count; ++index)
        {
          KeyValuePair<string, string> keyValuePair = dictionary.ElementAt<KeyValuePair<string, string>>(index);
          dictionary[keyValuePair.Key] = this.getMappedRunningState(keyValuePair.Value);
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE);
        DXLogger.Equipment("Error returning running states: " + ex.Message, this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
        return dictionary;
      }
    }

    public override Dictionary<string, List<string>> GetSpindleDirectionsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      List<string> stringList1 = new List<string>() { Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE };
      try
      {
        Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
        getXmlTools(p_lstTools, out XmlNode xmlNode, out XmlNamespaceManager manager);
        foreach (string lstPath in p_lstPaths)
        {
          List<string> stringList2;
          try
          {
            stringList2 = (List<string>)null;
          }
          catch (Exception ex)
          {
            stringList2 = stringList1;
            DXLogger.Equipment("Error returning spindle directions for path \"" + lstPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
          }
          dictionary.Add(lstPath, stringList2);
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, stringList1);
        DXLogger.Equipment("Error returning spindle directions: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
        return dictionary;
      }
    }

    /// <summary>
    /// Returns, for each path, one load string per rotary component found anywhere in the document.
    /// </summary>
    public override Dictionary<string, List<string>> GetSpindleLoadsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      List<string> stringList = new List<string>() { Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE };
      try
      {
        Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
        getXmlTools(p_lstTools, out XmlNode xmlNode, out XmlNamespaceManager manager);
        foreach (string lstPath in p_lstPaths)
        {
          List<string> stringList1;
          try
          {
            stringList1 = new List<string>();
            // Each list holds one entry per rotary component in document order. A component
            // without a Load sample adds null, so list positions still line up with the
            // components.
            foreach (XmlNode rotaryComponent in MTConnectBroker.GetRotaryComponents(xmlNode, manager))
              stringList1.Add(rotaryComponent.SelectSingleNode("./mt:Samples/mt:Load", manager)?.InnerText);
          }
          catch (Exception ex)
          {
            // This path falls back to the shared single-unknown list. Other paths keep their own
            // results.
            stringList1 = stringList;
            DXLogger.Equipment("Error returning spindle loads for path \"" + lstPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
          }
          dictionary.Add(lstPath, stringList1);
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, stringList);
        DXLogger.Equipment("Error returning spindle loads: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
        return dictionary;
      }
    }

    public override Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      return new Dictionary<string, List<string>>();
    }

    /// <summary>
    /// Mirrors GetSpindleLoadsForPaths, but reads SpindleSpeed samples.
    /// </summary>
    public override Dictionary<string, List<string>> GetSpindleSpeedsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      List<string> stringList = new List<string>()
      {
        Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE
      };
      try
      {
        Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
        getXmlTools(p_lstTools, out XmlNode xmlNode, out XmlNamespaceManager manager);
        foreach (string lstPath in p_lstPaths)
        {
          List<string> stringList1;
          try
          {
            stringList1 = new List<string>();
            // Accepts SpindleSpeed elements with no subType or the subType ACTUAL. A missing
            // sample becomes "" instead of null, so two components, one without a speed, give a
            // list like ["1200", ""].
            foreach (XmlNode rotaryComponent in MTConnectBroker.GetRotaryComponents(xmlNode, manager))
              stringList1.Add(rotaryComponent.SelectSingleNode("./mt:Samples/mt:SpindleSpeed[not(@subType) or @subType='ACTUAL']", manager)?.InnerText ?? "");
          }
          catch (Exception ex)
          {
            stringList1 = stringList;
            DXLogger.Equipment("Error returning spindle speeds for path \"" + lstPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
          }
          dictionary.Add(lstPath, stringList1);
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, stringList);
        DXLogger.Equipment("Error returning spindle speeds: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
        return dictionary;
      }
    }

    public override Dictionary<string, List<string>> GetSpindleOverridesForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      List<string> stringList = new List<string>() { Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE };
      try
      {
        Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
        getXmlTools(p_lstTools, out XmlNode xmlNode, out XmlNamespaceManager manager);
        foreach (string lstPath in p_lstPaths)
        {
          List<string> stringList1;
          try
          {
            stringList1 = new List<string>();
            // The loop variable is not read: each pass asks getValueFromPath for the path-level
            // RotaryVelocityOverride. With three rotary components, a path's list therefore holds
            // the same value three times.
            foreach (XmlNode rotaryComponent in MTConnectBroker.GetRotaryComponents(xmlNode, manager))
              stringList1.Add(this.getValueFromPath(xmlNode, manager, lstPath, "./mt:Events/mt:RotaryVelocityOverride"));
          }
          catch (Exception ex)
          {
            // Any partial list for this path is replaced by the shared fallback.
            stringList1 = stringList;
            DXLogger.Equipment("Error returning spindle overrides for path \"" + lstPath + "\": " + ex.Message + ".", this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
          }
          dictionary.Add(lstPath, stringList1);
        }
        return dictionary;
      }
      catch (Exception ex)
      {
        Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
        foreach (string lstPath in p_lstPaths)
          dictionary.Add(lstPath, stringList);
        DXLogger.Equipment("Error returning spindle overrides: " + ex.Message, this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid, "");
        return dictionary;
      }
    }

    public override Dictionary<string, string> GetSubProgramsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Only Program elements with the subType ACTIVE are read, which keeps them apart from the
      // MAIN program returned by GetMainProgramsForPaths.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:Program[@subType='ACTIVE']", "sub programs");
    }

    public override Dictionary<string, string> GetToolDiameterOffsetsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Reads the RADIAL subtype of ToolOffset as raw text.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:ToolOffset[@subType='RADIAL']", "tool diameter offsets");
    }

    public override Dictionary<string, string> GetToolIdsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Returns the ToolNumber event text unchanged for each path.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:ToolNumber", "tool ids");
    }

    public override Dictionary<string, string> GetToolLengthOffsetsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Reads the LENGTH subtype of ToolOffset, the counterpart of the RADIAL query above.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:ToolOffset[@subType='LENGTH']", "tool length offsets");
    }

    public override Dictionary<string, string> GetWorkOffsetsForPaths(
      List<object> p_lstTools,
      List<string> p_lstPaths,
      string p_version)
    {
      // Returns the WorkOffset event text unchanged for each path.
      return this.getValuesFromPaths(p_lstTools, p_lstPaths, "./mt:Events/mt:WorkOffset", "work offsets");
    }
  }
}
