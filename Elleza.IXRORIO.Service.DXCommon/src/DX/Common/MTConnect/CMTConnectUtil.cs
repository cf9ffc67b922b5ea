/*
 * Reads machine data from MTConnect agent responses, either fetched over HTTP through CHttpUtil or
 * passed in as XML text. GetResultFromRESTResponse parses the document and classifies it by its
 * root element as a Streams, Devices or Error message. For Streams it tries Samples, then Events,
 * then Condition elements until one yields a child to read. Results come back as strings, with the
 * MTConnectErrorCode names "NO_DATA", "MULTIPLE_ROWS" and "UNAVAILABLE" used as the result text
 * for missing or ambiguous data, while an Error document raises MTConnectException. Availability
 * has its own path that queries the agent's base URL and reads the Device component's Availability
 * event, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Elleza.IXRORIO.Core;


namespace Elleza.DX.Common.MTConnect
{
    public class CMTConnectUtil : IMTConnectUtil
    {
        /// <summary>
        /// The member names are compared against the local names of Condition child elements, so
        /// they must match the tag spelling and case exactly.
        /// </summary>
        public enum MTConnectConditionType { Normal, Warning, Fault, Unavailable }


        /// <summary>
        /// Callers receive these values as text through ToString, so renaming a member changes the
        /// strings returned to them.
        /// </summary>
        public enum MTConnectErrorCode { NONE, UNAVAILABLE, NO_DATA, MULTIPLE_ROWS }




        /// <summary>
        /// NONE is what getType reports when the root is none of the three known message roots.
        /// </summary>
        private enum MTConnectMessageType { NONE, Devices, Streams, Error }



        /// <summary>
        /// A plain substring test that matches either the "avail" data item id or the AVAILABILITY
        /// type inside an XPath filter; p_sURL must not be null, or Contains throws.
        /// </summary>
        public bool IsAvailabilityQuery(string p_sURL)
        {
            return (p_sURL.Contains("@id=\"avail\"") || p_sURL.Contains("@type=\"AVAILABILITY\""));
        }





        public string GetAvailabilityValue(string p_sURL)
        {
            CHttpUtil httpUtil = new CHttpUtil();


            //Strip out the element query...
            string baseURL = p_sURL?.Split(new string[] { "?path=" }, StringSplitOptions.None)?[0];

            // baseURL keeps only the text before the first "?path=", so
            // "base?path=//DataItem[...]" becomes "base" and the agent's whole response is
            // fetched; a URL without that marker is used unchanged.
            if (string.IsNullOrEmpty(baseURL))
            {
                return string.Empty;
            }

            var response = httpUtil.RESTRequest(baseURL, 2000);

            // A null or empty response is returned as an empty string instead of being parsed.
            if (string.IsNullOrEmpty(response))
            {
                return string.Empty;
            }

            return GetAvailabilityValueFromXml(response);
        }



        /// <summary>
        /// Returns an empty string for empty input or for any load or query exception, and null
        /// when the document parses but holds no Device Availability event.
        /// </summary>
        public string GetAvailabilityValueFromXml(string p_sXml)
        {
            if (string.IsNullOrEmpty(p_sXml))
            {
                return string.Empty;
            }



            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // Clearing the resolver stops LoadXml from resolving external resources, such as a
                // DTD, that the response refers to.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(p_sXml);
                XmlElement root = xmlDocument?.DocumentElement;


                var namespaceMgr = new XmlNamespaceManager(xmlDocument.NameTable);

                // Unprefixed XPath names match only elements with no namespace, so the root's own
                // namespace URI is bound to "mt" and the query matches whatever namespace the
                // document declares.
                namespaceMgr.AddNamespace("mt", root.NamespaceURI);


                // Only the first Availability under a ComponentStream whose component attribute is
                // "Device" is read.
                var result = root?.SelectSingleNode(@"//mt:ComponentStream[@component=""Device""]/mt:Events/mt:Availability", namespaceMgr);


                return result?.InnerText;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }




        /// <summary>
        /// Fetches p_sURL and interprets the reply without a data item name, so Events are not
        /// filtered by name on this path.
        /// </summary>
        public string GetResult(string p_sURL, string p_sXElementItem)
        {
            CHttpUtil httpUtil = new CHttpUtil();

            var response = httpUtil.RESTRequest(p_sURL, 2000);

            return GetResultFromRESTResponse(response, p_sXElementItem);
        }




        /// <summary>
        /// p_sXElementItem picks what is read from the chosen element: VALUE reads its text,
        /// RESULTINPACKAGE its tag name, and any other text the attribute with that name. An empty
        /// item means VALUE for samples and events, but the legacy summary for conditions.
        /// </summary>
        public string GetResultFromRESTResponse(string p_sRESTResponse, string p_sXElementItem, string p_sDataItemName = "")
        {
            string strResult = string.Empty;

            if (!string.IsNullOrWhiteSpace(p_sRESTResponse))
            {
                // XDocument.Parse throws XmlException on malformed text, and that exception is not
                // caught here.
                XDocument doc = XDocument.Parse(p_sRESTResponse);
                XNamespace xmlns = GetNamespace(doc);

                switch (getType(doc, xmlns))
                {
                    // Devices documents and unrecognised roots both leave the result empty.
                    case MTConnectMessageType.Devices:
                        //no processing for this here...
                        break;
                    case MTConnectMessageType.Streams:
                        strResult = getStreamResult(doc, xmlns, p_sXElementItem, p_sDataItemName);
                        break;
                    case MTConnectMessageType.Error:
                        // An Error document surfaces as an exception whose message lists each
                        // error code and text.
                        throw new MTConnectException(getErrorResult(doc, xmlns));
                }
            }

            return strResult;
        }



        /// <summary>
        /// Determine the type of response
        /// </summary>
        /// <param name="p_oDoc">XDocument containing the result</param>
        /// <param name="p_oNamespace">Namespace for the result</param>
        private MTConnectMessageType getType(XDocument p_oDoc, XNamespace p_oNamespace)
        {
            // Only the root can match, since XDocument.Elements returns the document's top-level
            // element; the roots are tested in the order Streams, Devices, Error.
            XName name = p_oNamespace == XNamespace.None ? "MTConnectStreams" : p_oNamespace + "MTConnectStreams";


            if (p_oDoc.Elements(name).Select(d => d).Any())
            {
                return MTConnectMessageType.Streams;
            }


            name = p_oNamespace == XNamespace.None ? "MTConnectDevices" : p_oNamespace + "MTConnectDevices";

            if (p_oDoc.Elements(name).Select(d => d).Any())
            {
                return MTConnectMessageType.Devices;
            }

            name = p_oNamespace == XNamespace.None ? "MTConnectError" : p_oNamespace + "MTConnectError";

            if (p_oDoc.Elements(name).Select(d => d).Any())
            {
                return MTConnectMessageType.Error;
            }

            return MTConnectMessageType.NONE;
        }


        /// <summary>
        /// Returns the root's namespace, or XNamespace.None for a null document, a missing root or
        /// an unqualified root; callers test for None before composing element names.
        /// </summary>
        public XNamespace GetNamespace(XDocument p_oDoc)
        {
            XNamespace xmlns = XNamespace.None;

            if (p_oDoc == null)
            {
                return xmlns;
            }

            if (p_oDoc.Root != null)
            {
                if (p_oDoc.Root.Name.Namespace != XNamespace.None)
                {
                    xmlns = p_oDoc.Root.Name.Namespace;
                }
            }

            return xmlns;
        }



        private string getStreamResult(XDocument p_oDoc, XNamespace p_oNamespace, string p_sXElementItem, string p_sDataItemName)
        {
            if (p_oDoc == null)
            {
                return string.Empty;
            }

            //Multiple Streams not allowed...
            XName name = p_oNamespace == XNamespace.None ? "DeviceStream" : p_oNamespace + "DeviceStream";

            if (p_oDoc.Elements(name).Select(ds => ds).Count() > 1)
            {
                throw new MTConnectException("More than one device stream returned. ");
            }

            //Multiple Component Streams not allowed...
            name = p_oNamespace == XNamespace.None ? "ComponentStream" : p_oNamespace + "ComponentStream";

            if (p_oDoc.Elements(name).Select(cs => cs).Count() > 1)
            {
                throw new MTConnectException("More than one component stream returned. ");
            }

            //See if there is a DataItem - and only one
            name = p_oNamespace == XNamespace.None ? "Samples" : p_oNamespace + "Samples";

            var nodes = p_oDoc.Descendants(name).Select(s => s);

            // The count flattens the children of every Samples element together, so one Samples
            // holding a Position and a Load gives 2 and returns "MULTIPLE_ROWS", while exactly one
            // sample is read directly.
            if (nodes.Elements().Count() > 1)
            {
                return MTConnectErrorCode.MULTIPLE_ROWS.ToString();
            }
            else
            if (nodes.Elements().Count() == 1)
            {
                return ExtractXElementData(nodes, string.IsNullOrEmpty(p_sXElementItem) ? MTConnectXElementItems.VALUE.ToString() : p_sXElementItem);
            }
            else
            {
                // Events are consulted only when no Samples children exist.
                name = p_oNamespace == XNamespace.None ? "Events" : p_oNamespace + "Events";

                IEnumerable<XElement> nodesEvent;
                if (string.IsNullOrEmpty(p_sDataItemName))
                {
                    // Without a data item name the Events containers themselves are taken, so the
                    // count below runs over all of their event children.
                    nodesEvent = p_oDoc.Descendants(name).Select(s => s);
                }
                else
                {
                    // Compares names case-insensitively. An event child without a "name" attribute
                    // is skipped.
                    nodesEvent = p_oDoc.Descendants(name).Elements().Where(s => s.Attribute("name") != null && s.Attribute("name").Value.ToString().ToLowerInvariant().Equals(p_sDataItemName.ToLowerInvariant()));
                }

                if (nodesEvent.Elements().Count() > 1)
                {
                    return MTConnectErrorCode.MULTIPLE_ROWS.ToString();
                }
                else
                if (nodesEvent.Elements().Count() == 1)
                {
                    return ExtractXElementData(nodesEvent, string.IsNullOrEmpty(p_sXElementItem) ? MTConnectXElementItems.VALUE.ToString() : p_sXElementItem);
                }
                else
                { //There were no specific events returned...
                    // Condition elements are the last resort, reached only when neither Samples
                    // nor Events yield a child.
                    name = p_oNamespace == XNamespace.None ? "Condition" : p_oNamespace + "Condition";

                    var nodesConditions = p_oDoc.Descendants(name).Select(s => s);


                    if (nodesConditions.Elements().Count() >= 1)
                    {

                        if (string.IsNullOrEmpty(p_sXElementItem))
                        {

                            // With no item requested, the conditions are summarised by
                            // getLegacyConditionFromElements rather than read directly.
                            return getLegacyConditionFromElements(nodesConditions);
                        }
                        else //the user has asked for a specific element 
                        {
                            return ExtractXElementData(nodesConditions, p_sXElementItem);
                        }
                    }
                    else
                    {
                        //There are no messages..so return a clear message here....
                        return MTConnectErrorCode.NO_DATA.ToString();
                    }
                }
            }
        }



        /// <summary>
        /// Walks every Condition child in document order, overwriting strValue at each step, so
        /// without a fault code the result reflects only the last element: [Unavailable, Normal]
        /// gives "0" and [Normal, Unavailable] gives "UNAVAILABLE". A Fault whose timestamp parses
        /// and is later than every earlier fault sets the returned code to its nativeCode, or to
        /// "Fault" when that attribute is absent; faults at 10:00 (nativeCode A) and 10:05 (no
        /// nativeCode) return "Fault".
        /// </summary>
        private string getLegacyConditionFromElements(IEnumerable<XElement> p_oConditions)
        {
            if (p_oConditions.Elements().Count() >= 1)
            {
                DateTime dtMaxTimeStamp = DateTime.MinValue;
                DateTime dtTimeStampHolder = DateTime.MinValue;
                string strNativeCode = string.Empty;
                string strValue = "0";

                foreach (XElement xEleCondition in p_oConditions.Elements())
                {
                    strValue = xEleCondition.Name.ToString();
                    strValue = CXMLUtil.RemoveNamespacePrefix(strValue);


                    if (strValue.Equals(MTConnectConditionType.Unavailable.ToString()))
                    {
                        strValue = MTConnectErrorCode.UNAVAILABLE.ToString();
                    }
                    else
                    if (strValue.Equals(MTConnectConditionType.Fault.ToString()))
                    {
                        string sFault = MTConnectConditionType.Fault.ToString();
                        //It could be one of several... we want to get the last fault that has the later timestamp
                        var xAttrib = xEleCondition.Attribute("timestamp");

                        if (xAttrib != null)
                        {
                            // A missing or unparseable timestamp keeps this fault out of the
                            // latest-fault choice, though strValue still reads "Fault" and is
                            // returned if this is the last element and no fault code was set.
                            if (DateTime.TryParse(xAttrib.Value, out dtTimeStampHolder))
                            {
                                // The comparison is strict, so of two faults with equal timestamps
                                // the first one's code is kept.
                                if (dtTimeStampHolder.CompareTo(dtMaxTimeStamp) > 0)
                                {
                                    dtMaxTimeStamp = dtTimeStampHolder;

                                    var nativeAttrib = xEleCondition.Attribute("nativeCode");

                                    if (nativeAttrib != null)
                                    {
                                        strNativeCode = nativeAttrib.Value;
                                    }
                                    else
                                    {
                                        strNativeCode = sFault;
                                    }
                                }
                            }
                            else
                            {//not a valid timestamp..so reset it..this was the faulty device from the list
                                dtTimeStampHolder = DateTime.MinValue;
                            }
                        }
                    }
                    else
                    {
                        strValue = "0";
                    }
                }

                //if we have an actual fault use its code..otherwise use the condition value
                if (!string.IsNullOrEmpty(strNativeCode))
                {
                    return strNativeCode;
                }
                return getStreamValue(strValue);
            }
            else
            {
                return MTConnectErrorCode.NO_DATA.ToString();
            }
        }

        
        /// <summary>
        /// Returns the result of the first child, across all the given containers, that has the
        /// requested text, name or attribute. A whitespace-only match returns "NO_DATA" at once
        /// without trying later children, and no match at all also gives "NO_DATA".
        /// </summary>
        private string ExtractXElementData(IEnumerable<XElement> p_xElements, string p_sXElementItem)
        {
            string strValue;
            foreach (XElement xEle in p_xElements.Elements())
            {
                if (p_sXElementItem == MTConnectXElementItems.VALUE.ToString())
                {
                    if (!string.IsNullOrEmpty(xEle.Value))
                    {
                        strValue = getStreamValue(xEle.Value);
                        return strValue;
                    }
                }
                else
                if (p_sXElementItem == MTConnectXElementItems.RESULTINPACKAGE.ToString())
                {
                    if (!string.IsNullOrEmpty(xEle.Name.LocalName.ToString()))
                    {
                        strValue = getStreamValue(xEle.Name.LocalName.ToString());
                        return strValue;
                    }
                }
                else
                {
                    var xAttrib = xEle.Attribute(p_sXElementItem);

                    if (xAttrib != null)
                    {
                        strValue = getStreamValue(xAttrib.Value);
                        return strValue;
                    }
                }
            }

            return MTConnectErrorCode.NO_DATA.ToString();
        }



        /// <summary>
        /// Maps null, empty and whitespace-only text to "NO_DATA"; any other text is returned
        /// untrimmed.
        /// </summary>
        private string getStreamValue(string p_sValue)
        {
            if (string.IsNullOrEmpty(p_sValue) || p_sValue.Trim().Length == 0)
            {
                return MTConnectErrorCode.NO_DATA.ToString();
            }
            else
            {
                return p_sValue;
            }
        }




        /// <summary>
        /// Builds one line per child of every Errors element in the form "code - text\n"; for
        /// example, errorCode INVALID_REQUEST with text "bad" gives "INVALID_REQUEST - bad\n", and
        /// the code part is left off when errorCode is absent.
        /// </summary>
        private string getErrorResult(XDocument p_oDoc, XNamespace p_oNamespace)
        {
            if (p_oDoc == null)
            {
                return string.Empty;
            }

            StringBuilder oBuilder = new StringBuilder();

            XName name = p_oNamespace == XNamespace.None ? "Errors" : p_oNamespace + "Errors";

            var erros = p_oDoc.Descendants(name).Select(e => e);

            // With no error children only the fixed unknown-error text is returned, because the
            // loop below adds nothing.
            if (!erros.Any() || !erros.Elements().Any())
            {
                oBuilder.Append("MTConnect - UNKNOWN ERROR");
            }

            foreach (var error in erros.Elements())
            {
                var xAttrib = error.Attribute("errorCode");
                if (xAttrib != null)
                {
                    oBuilder.Append(xAttrib.Value + " - ");
                }

                oBuilder.Append(error.Value + "\n");
            }

            return oBuilder.ToString();
        }
    }
}
