/*
 * Extends the inherited MTConnect strategy with per-path alarm lookup and with active axes in
 * system info. GetActiveAlarmsForPaths reads one XML snapshot through getXmlTools. It gives each
 * requested path the Fault conditions of its own Path stream plus those of all non-path streams.
 * Failures never escape that method. They turn into placeholder alarms whose code and message are
 * both Constants.UNKNOWN_VALUE, either for one path or, when anything outside the per-path block
 * fails, for every path. ProcessSystemInfo lets the base build the response and then fills
 * ActiveAxes on each path from a separate read of CurrentURI.
 */
using System;
using System.Collections.Generic;

using p0_0_0 = Elleza.DCI.Protocol.Versions.v1_0_0_0;

using Elleza.DCI.Protocol;

using Elleza.IXRORIO.Service.DXCommon.MTConnect;

using Elleza.IXRORIO.Service.DXCommon;

using Elleza.DX.Common.WCF.DataContracts;

using System.Xml;
using Elleza.DX.Common.Logging;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies
{
    public class MTConnectDCI_1_1_0 : MTConnectDCI_1_0_1
    {
        public MTConnectDCI_1_1_0(IEnumerable<CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_deviceName, string p_sParentName, string p_sParentGuid) : base(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid)
        {
        }

        /// <summary>
        /// Each path in p_lstPaths becomes a dictionary key, so the paths must be distinct.
        /// </summary>
        public override Dictionary<string, List<p0_0_0.Message.Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            try
            {
                Dictionary<string, List<p0_0_0.Message.Alarm>> funcDictRes = new Dictionary<string, List<p0_0_0.Message.Alarm>>();
                // The root and namespace manager returned here are reused for every path below, so
                // the document is read once per call; an exception here goes to the outer catch.
                getXmlTools(p_lstTools, out XmlNode lastRoot, out XmlNamespaceManager lastManager);
                foreach (string strPath in p_lstPaths)
                {
                    List<p0_0_0.Message.Alarm> lstAlarms;
                    try
                    {
                        lstAlarms = new List<p0_0_0.Message.Alarm>();
                        // Fault conditions of other Path components are left out: each path receives
                        // its own Fault conditions and those of the non-path components.
                        foreach (XmlNode curAlarmNode in lastRoot.SelectNodes(".//mt:ComponentStream[not(@component='Path') or @componentId='" + strPath + "']/mt:Condition/mt:Fault", lastManager))
                        {
                            // A Fault element without a nativeCode attribute yields a null code,
                            // which is handed to the factory as is.
                            string nativeCode = curAlarmNode?.Attributes.GetNamedItem("nativeCode")?.Value;
                            string message = curAlarmNode?.InnerText;
                            p0_0_0.Message.Alarm alarm = new AlarmFactory(p_version).Create(nativeCode, message);
                            lstAlarms.Add(alarm);
                        }
                    }
                    catch (Exception exAlarms)
                    {
                        // Alarms already collected for this path are dropped and replaced by a
                        // single unknown alarm, so the path still gets an entry; a null root from
                        // getXmlTools also ends up here, because SelectNodes then throws.
                        p0_0_0.Message.Alarm alarm = new AlarmFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
                        lstAlarms = new List<p0_0_0.Message.Alarm>() { alarm };
                        DXLogger.Equipment("Error returning active alarm for path \"" + strPath + "\": " + exAlarms.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    funcDictRes.Add(strPath, lstAlarms);
                }
                return funcDictRes;
            }
            catch (Exception exFunc)
            {
                // Every requested path gets one unknown alarm from a single shared factory, and
                // the error is logged once for the whole call.
                AlarmFactory oAlarmFactory = new AlarmFactory(p_version);
                Dictionary<string, List<p0_0_0.Message.Alarm>> funcDictRes = new Dictionary<string, List<p0_0_0.Message.Alarm>>();

                foreach (string strPath in p_lstPaths)
                {
                    funcDictRes.Add(strPath, new List<p0_0_0.Message.Alarm>() { oAlarmFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE) });
                }
                DXLogger.Equipment("Error returning active alarms: " + exFunc.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                return funcDictRes;
            }
        }

        public override p0_0_0.Message.ADCIMessage ProcessSystemInfo(p0_0_0.Message.SystemInfoRequest p_request, string p_version)
        {
            XmlNode xRootNode;
            XmlNamespaceManager oManager;

            // Unlike the alarm method, this read is not wrapped in try, so a failure to fetch the
            // root propagates to the caller.
            xRootNode = MTConnectBroker.GetRoot(CurrentURI, out oManager);
            p0_0_0.Message.SystemInfoResponse response = base.ProcessSystemInfo(p_request, p_version) as p0_0_0.Message.SystemInfoResponse;

            foreach (p0_0_0.Message.Path.PathInfo curPath in response.PathInfo)
            {
                try
                {
                    // If the path has no ActiveAxes event the result is null; if GetPathComponent
                    // returns null, the exception is caught below.
                    string strActiveAxes = MTConnectBroker.GetPathComponent(xRootNode, oManager, curPath.Path)
                                                        .SelectSingleNode("./mt:Events/mt:ActiveAxes", oManager)?.InnerText;
                    // Example: "X Y  Z" splits into ["X", "Y", "Z"], with the empty entry from the
                    // double space removed; a missing element sets ActiveAxes to null.
                    curPath.ActiveAxes = strActiveAxes?.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                }
                catch (Exception exRtnPathInfo)
                {
                    // An error for one path is only logged, so that path keeps whatever ActiveAxes
                    // the base response held and the remaining paths are still processed.
                    DXLogger.Equipment("Error returning active axes for system info for path \"" + curPath.Path + "\": " + exRtnPathInfo.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                }
            }

            return response;
        }
    }
}
