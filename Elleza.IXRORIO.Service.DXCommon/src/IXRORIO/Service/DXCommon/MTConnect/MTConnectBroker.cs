/*
 * Reads an MTConnect agent's XML from a URL and picks out parts of it, and separately extracts a
 * part number from free text. GetRoot fetches the document node and the namespace manager that
 * maps the "mt" prefix. Every selector then runs an XPath relative to that root, so they expect
 * the node GetRoot returns and its manager. Getters with a longer name reuse a component getter
 * and then select inside the component it found.
 */
using System;
using System.Xml;
using System.Linq;
using Elleza.IXRORIO.Core;
using Elleza.DX.Common;
using System.Text.RegularExpressions;

namespace Elleza.IXRORIO.Service.DXCommon.MTConnect
{
    public class MTConnectBroker
    {
        /// <summary>
        /// Paths start with "./" and are evaluated from the node passed in, so they resolve only
        /// against the document node that GetRoot returns, whose child is the MTConnectDevices or
        /// MTConnectStreams element.
        /// </summary>
        public static readonly string DEVICE_XPATH = @"./mt:MTConnectDevices/mt:Devices/mt:Device";
        public static readonly string DEVICE_STREAM_XPATH = @"./mt:MTConnectStreams/mt:Streams/mt:DeviceStream";
        public static readonly string C_BASE_URI = @"http://{0}:{1}/current?path=";
        /// <summary>
        /// The placeholder index {2} follows the {0} and {1} in C_BASE_URI, so the two strings can
        /// be joined and formatted with one argument list.
        /// </summary>
        public static readonly string C_DEVICE_PATH = "//Device[@id=\"{2}\"]";

        /// <summary>
        /// Returns "NONE" for null or blank results; otherwise returns the first regex match with
        /// wrappers, line breaks and the marker removed.
        /// </summary>
        public static string GetPartNumberFromString(string p_param, string p_lines)
        {
            if (p_lines == null)
                return "NONE";

            // When a label is given, it is swapped for the internal "PARTNUMBER=" marker that the
            // cleanup step later removes; text without the label is emptied, so the method returns
            // "NONE".
            if (!String.IsNullOrWhiteSpace(p_param))
            {
                if (p_lines.Contains(p_param))
                    p_lines = p_lines.Replace(p_param, "PARTNUMBER=");
                else
                    p_lines = "";
            }
            // iRet records which pattern matched: 1 for the primary pattern, 2 for the
            // full-comment fallback, and 0 if nothing has matched yet.
            int iRet = 0;
            MatchCollection oMatches;
            if (p_lines != "")
            {
                oMatches = SRegExUtil.MTConnectPartNumberRegEx.Matches(p_lines);
                if (oMatches == null || oMatches.Count == 0)
                {
                    oMatches = SRegExUtil.MTConnectPartNumberFullCommentRegEx.Matches(p_lines);
                    if (oMatches != null && oMatches.Count > 0)
                        iRet = 2;
                }
                else
                    iRet = 1;
                // Only the first match is kept; the loop breaks after one iteration.
                if (oMatches != null && oMatches.Count > 0)
                {
                    p_lines = "";
                    foreach (Match oMatch in oMatches)
                    {
                        p_lines = oMatch.Value;
                        break;
                    }
                }
                
                if (p_lines != "")
                { 
                    // Parentheses are stripped only for a primary-pattern match, so a match such
                    // as "(PARTNUMBER=123)" ends as "123", while a full-comment match keeps its
                    // parentheses.
                    if(iRet == 1)
                    {
                        p_lines = p_lines.Replace("(", "");
                        p_lines = p_lines.Replace(")", "");         
                    }
                    p_lines = p_lines.Replace("\r", "");
                    p_lines = p_lines.Replace("\n", "");
                    p_lines = p_lines.Replace("PARTNUMBER=", "");                    
                }

            }
            // Whitespace-only leftovers also collapse to "NONE", so callers need to check for only
            // that one sentinel.
            if (!String.IsNullOrWhiteSpace(p_lines))
                return p_lines;

            return "NONE";
        }

        public static XmlNode GetRoot(string p_url, out XmlNamespaceManager manager)
        {
            // The "/" path asks the helper for the document node; the manager comes back through
            // the out parameter and must be passed to every selector below.
            var node = MTConnectHelper.GetNode(p_url, "/", out manager);
            return node ?? throw new NullReferenceException("Could not read data from the machine!");
        }

        public static XmlNodeList GetAxisComponents(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            // Linear and Rotary streams come back in one list, in document order rather than
            // grouped by type.
            return p_rootNode.SelectNodes(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Linear' or @component='Rotary']", p_manager);
        }

        public static XmlNode GetControllerComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            // SelectSingleNode returns the first matching stream or null, so the getters chained
            // on this one throw when the stream is absent.
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Controller']", p_manager);
        }

        public static XmlNode GetCoolantComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Coolant']", p_manager);
        }
        public static XmlNodeList GetRotaryComponents(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectNodes(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Rotary']", p_manager);
        }

        public static XmlNodeList GetControllerComponentWorkOffsetTableEntries(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            // Dereferences the controller stream directly, so a document without a Controller
            // stream raises a NullReferenceException instead of returning an empty list.
            return GetControllerComponent(p_rootNode, p_manager).SelectNodes("./mt:Events/mt:WorkOffsetTable/mt:Entry", p_manager);
        }

        public static XmlNode GetPathComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager, string p_pathName)
        {
            // The component must be 'Path' and its componentId must equal p_pathName exactly; the
            // name is inserted as a single-quoted XPath literal.
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Path' and @componentId='" + p_pathName + "']", p_manager);
        }
        public static XmlNodeList GetPathComponents(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectNodes(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Path']", p_manager);
        }
        
        public static XmlNodeList GetLinearComponents(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectNodes(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Linear']", p_manager);
        }

        public static XmlNode GetProbeDeviceDescription(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectSingleNode(DEVICE_XPATH+"/mt:Description", p_manager);
        }

        public static XmlNode GetPathPositionComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            // Attribute values are compared case-sensitively, so the stream must be named
            // 'Pathposition' with this exact casing.
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Pathposition']", p_manager);
        }

        public static XmlNode GetPathPositionComponentPathPositionActual(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            // ACTUAL and PROGRAMMED positions are told apart only by the subType attribute of the
            // PathPosition sample.
            return GetPathPositionComponent(p_rootNode, p_manager).SelectSingleNode("./mt:Samples/mt:PathPosition[@subType='ACTUAL']", p_manager);
        }

        public static XmlNode GetPathPositionComponentPathPositionProgrammed(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return GetPathPositionComponent(p_rootNode, p_manager).SelectSingleNode("./mt:Samples/mt:PathPosition[@subType='PROGRAMMED']", p_manager);
        }

        public static XmlNode GetGeneralComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='General']", p_manager);
        }

        public static XmlNode GetGeneralDimensioningSetting(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return GetGeneralComponent(p_rootNode, p_manager).SelectSingleNode("./mt:Events/mt:Message[@name='Dimensioning']", p_manager);
        }

        public static XmlNode GetLengthAndWearLatheComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            // Both predicates must hold: the component type is 'Lengthandwear' and the name
            // selects the lathe variant rather than the mill one.
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Lengthandwear'][@name='LengthAndWearLathe']", p_manager);
        }

        public static XmlNode GetLengthAndWearMillComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Lengthandwear'][@name='LengthAndWearMill']", p_manager);
        }

        public static XmlNode GetLinearRotaryComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Linearrotary']", p_manager);
        }

        public static XmlNode GetLinearRotaryComponentActiveAxes(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            // Like the other chained getters, this throws if the Linearrotary stream is missing.
            return GetLinearRotaryComponent(p_rootNode,p_manager).SelectSingleNode("./mt:Events/mt:ActiveAxes", p_manager);
        }

        public static XmlNode GetSpindlesComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Spindles']", p_manager);
        }

        public static XmlNodeList GetSpindlesComponentSpindleEnabledMessages(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            // XPath substring is 1-based, so this tests the first two characters: "sp1_enabled"
            // matches, but "main_sp_enabled" does not.
            return GetSpindlesComponent(p_rootNode, p_manager).SelectNodes("./mt:Events/mt:Message[substring(@dataItemId, 1, 2) = 'sp' and contains(@dataItemId, 'enabled')]", p_manager);
        }

        public static XmlNode GetGCodeOffsetComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Gcodeoffset']", p_manager);
        }

        public static XmlNodeList GetGCodeOffsetComponentWorkOffsets(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return GetGCodeOffsetComponent(p_rootNode, p_manager).SelectNodes("./mt:Events/mt:WorkOffset", p_manager);
        }

        public static XmlNode GetMacroVariableStartComponent(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            return p_rootNode.SelectSingleNode(DEVICE_STREAM_XPATH + "/mt:ComponentStream[@component='Macrovariablestart']", p_manager);
        }

        public static XmlNodeList GetMacroVariableStartComponentMessages(XmlNode p_rootNode, XmlNamespaceManager p_manager)
        {
            // "MacroRange" is ten characters long, so the test is a prefix match, e.g.
            // "MacroRange1" or "MacroRangeA".
            return GetMacroVariableStartComponent(p_rootNode, p_manager)
                .SelectNodes("./mt:Events/mt:Message[substring(@name, 1, 10)='MacroRange']", p_manager);
        }

        /// <summary>
        /// The null-conditional operators return null when the path selects nothing.
        /// StringSplitOptions.None keeps empty entries, so "1,,2" gives ["1","","2"] and an empty
        /// element gives [""].
        /// </summary>
        public static string[] GetArray(XmlNode p_oRootNode, XmlNamespaceManager p_oManager, string p_sPath, string p_sSeparator = ",")
        {
            return p_oRootNode.SelectSingleNode(p_sPath, p_oManager)?.InnerText?.Split(new string[] { p_sSeparator },StringSplitOptions.None);
        }
    }
}
