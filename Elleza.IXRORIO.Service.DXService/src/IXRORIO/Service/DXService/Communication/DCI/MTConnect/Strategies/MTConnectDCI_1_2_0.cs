/*
 * Adds spindle speed reporting on top of MTConnectDCI_1_1_0. GetSpindleSpeedsForPaths reads one
 * XML snapshot via getXmlTools. For each requested path it lists the actual RotaryVelocity sample
 * of every rotary component, one string per component. On errors it falls back to a list holding
 * only Constants.UNKNOWN_VALUE, either for a single path or for all paths.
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
    public class MTConnectDCI_1_2_0 : MTConnectDCI_1_1_0
    {
        public MTConnectDCI_1_2_0(IEnumerable<CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_deviceName, string p_sParentName, string p_sParentGuid) : base(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid)
        {
        }

        public override Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> funcDictRes;
            // A single list instance is shared by every path that fails, so changing one such
            // entry changes them all.
            List<string> lstUnknown = new List<string>() { Constants.UNKNOWN_VALUE };
            try
            {
                funcDictRes = new Dictionary<string, List<string>>();
                getXmlTools(p_lstTools, out XmlNode lastRoot, out XmlNamespaceManager lastManager);
                foreach (string strPath in p_lstPaths)
                {
                    List<string> lstSpeeds;
                    try
                    {
                        // A rotary component without a matching RotaryVelocity contributes an
                        // empty string, which keeps the list positions aligned with the
                        // components.
                        lstSpeeds = new List<string>();
                        // GetRotaryComponents is called with the same arguments for every path,
                        // not with strPath, so all paths that succeed receive the same speeds in
                        // the same order.
                        foreach (XmlNode curRotaryComponent in MTConnectBroker.GetRotaryComponents(lastRoot, lastManager))
                        {
                            // substype actual is default behavior so nodes might not have that attribute and that will not return in the search
                            lstSpeeds.Add(curRotaryComponent.SelectSingleNode("./mt:Samples/mt:RotaryVelocity[not(@subType) or @subType='ACTUAL']", lastManager)?.InnerText ?? "");
                        }
                    }
                    catch (Exception exSpeeds)
                    {
                        // Speeds already collected for this path are discarded, and the loop goes
                        // on with the next path.
                        lstSpeeds = lstUnknown;
                        DXLogger.Equipment("Error returning spindle speeds for path \"" + strPath + "\": " + exSpeeds.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    funcDictRes.Add(strPath, lstSpeeds);
                }
            }
            catch (Exception exFunc)
            {
                // Reached when the snapshot cannot be read or anything outside the per-path try
                // fails; every path then maps to the shared unknown list.
                funcDictRes = new Dictionary<string, List<string>>();

                foreach (string strPath in p_lstPaths)
                {
                    funcDictRes.Add(strPath, lstUnknown);
                }
                DXLogger.Equipment("Error returning spindle speeds: " + exFunc.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return funcDictRes;
        }
    }
}
