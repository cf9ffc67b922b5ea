using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace Elleza.DX.Common.BusinessLogic
{
    /// <summary>
    /// This class has helper methods that use FanucPMCAddressing.xml. 
    /// It uses XDocument to read the xml to eliminate the use of exceptions.
    /// </summary>
    public class CFanucAddressingUtil
    {
        /// <summary>
        /// The only control needed to be referenced by this class.
        /// The xml will be copied to the bin/debug folder when the solution is built.
        /// </summary>
        private const string XML_DOCUMENT = "FanucPMCAddressing.xml";

        /// <summary>
        /// Opens the FanucPMCAddressing.xml and retrieves a list of the series names
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAllSeriesNames()
        {
            // Every call reloads the XML from the working directory and nothing is cached, so
            // edits to the file show up on the next call.
            List<string> lstSeries = new List<string>();
            try
            {
                XDocument oDoc = XDocument.Load(XML_DOCUMENT);
                // A Series element without a Name attribute makes this throw, and the error
                // surfaces through the wrapped exception below.
                IEnumerable<string> oSeries = from s in oDoc.Descendants("Series")
                                              select s.Attribute("Name").Value;

                foreach (string strSeries in oSeries)
                {
                    lstSeries.Add(strSeries);
                }

                //This would be done automatically if I put ORDER BY in the linq statement,
                //but this is easier to read.
                lstSeries.Sort();
            }
            catch (Exception oEx)
            {
                // Any load or parse failure reaches the caller as a plain Exception whose message
                // names the XML file.
                throw new Exception(string.Format("Error reading '{0}'. {1} ", CFanucAddressingUtil.XML_DOCUMENT, oEx.Message), oEx.InnerException);
            }

            return lstSeries;
        }

        /// <summary>
        /// Retrieves the address ID for the address's first letter
        /// </summary>
        /// <param name="p_sAddress">The PMC address</param>
        /// <returns>An Int16 (Short) of the address's ID. 
        /// G = 0
        /// F = 1
        /// Y = 2
        /// X = 3
        /// A = 4
        /// R = 5
        /// T = 6
        /// K = 7
        /// C = 8
        /// D = 9
        /// M = 10
        /// N = 11
        /// E = 12
        /// short.MinValue;  short.MinValue is -32768: used when no address can be found</returns>
        public static short GetAddressIDCode(string p_sAddress)
        {
            // short.MinValue is the "not found" result for null or empty input, a failed pattern
            // check, or a letter the switch does not list.
            short nReturn = short.MinValue;

            if (string.IsNullOrEmpty(p_sAddress))
            {
                return nReturn;
            }

            // The pattern check requires exactly one letter-plus-four-digits match. "G001" and
            // "G0010 G0011" both return the sentinel. " G0010" passes the check, but its first
            // character is a space, so it also returns the sentinel.
            if (!IsValidPMCAddressPattern(p_sAddress))
            {
                return nReturn;
            }

            char oFirstCharInAddress;
            // Substring(0, 1) is always a single character, so TryParse succeeds here. ToUpper
            // makes "g0010" map to 0 as well.
            if (!char.TryParse(p_sAddress.Substring(0, 1).ToUpper(), out oFirstCharInAddress))
            {
                return nReturn;
            }

            // These letters mirror the alternation in IsValidPMCAddressPattern. A letter added to
            // one must also be added to the other.
            switch (oFirstCharInAddress)
            {
                case 'G':
                    nReturn = 0;
                    break;
                case 'F':
                    nReturn = 1;
                    break;
                case 'Y':
                    nReturn = 2;
                    break;
                case 'X':
                    nReturn = 3;
                    break;
                case 'A':
                    nReturn = 4;
                    break;
                case 'R':
                    nReturn = 5;
                    break;
                case 'T':
                    nReturn = 6;
                    break;
                case 'K':
                    nReturn = 7;
                    break;
                case 'C':
                    nReturn = 8;
                    break;
                case 'D':
                    nReturn = 9;
                    break;
                case 'M':
                    nReturn = 10;
                    break;
                case 'N':
                    nReturn = 11;
                    break;
                case 'E':
                    nReturn = 12;
                    break;
            }

            return nReturn;
        }

        /// <summary>
        /// Tests the string to see if it contains a valid Fanuc address.
        /// </summary>
        /// <param name="p_sPMCAddress">The string containing the string</param>
        /// <returns>True if it is a valid address, false otherwise</returns>
        public static bool IsValidPMCAddressPattern(string p_sPMCAddress)
        {
            // Because of \b and IgnoreCase, the address may sit among other words in the string.
            // Count != 1 rejects both no match and several matches.
            Regex oRE = new Regex(@"\b(G|F|Y|X|A|R|T|K|C|D|M|N|E)([0-9]{4})\b", RegexOptions.IgnoreCase);

            if (oRE.Matches(p_sPMCAddress).Count != 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method returns the series XElement object associated with the series.
        /// </summary>
        /// <param name="p_sSeriesName">The series</param>
        /// <returns>XElement object or null if there was a problem deserializing the series</returns>
        public static XElement GetSeries(string p_sSeriesName)
        {
            // Stays null when no Series has an exactly equal Name. The comparison is ordinal and
            // case-sensitive.
            XElement oElement = null;

            try
            {
                XDocument oDoc = XDocument.Load(XML_DOCUMENT);
                IEnumerable<XElement> oSeries = oDoc.Descendants("Series");

                // If Name values repeat, the first matching Series in document order wins.
                foreach (XElement xmlSeries in oSeries)
                {
                    XAttribute oAttribute = xmlSeries.Attribute("Name");
                    if (oAttribute != null)
                    {
                        if (oAttribute.Value == p_sSeriesName)
                        {
                            oElement = xmlSeries;
                            break;
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                throw new Exception(string.Format("Error reading '{0}'. {1} ", CFanucAddressingUtil.XML_DOCUMENT, oEx.Message), oEx.InnerException);
            }

            return oElement;
        }

        /// <summary>
        /// This method returns a list of the series XElement object associated with each series found in the document.
        /// </summary>
        /// <returns>List<CFanucSeriesAddressing>, could be null</returns>
        public static List<CFanucSeriesAddressing> GetAllSeries()
        {
            List<CFanucSeriesAddressing> lstSeries;

            try
            {
                XDocument oDoc = XDocument.Load(XML_DOCUMENT);
                // On success the list is never null. It is empty when the file has no Series
                // elements.
                lstSeries = new List<CFanucSeriesAddressing>();

                IEnumerable<XElement> oElements = oDoc.Descendants("Series");

                foreach (XElement xmlSeries in oElements)
                {
                    XAttribute oAttribute = xmlSeries.Attribute("Name");
                    // Unlike GetAllSeriesNames, a Series without a Name is kept here with an empty
                    // series name rather than causing a throw.
                    string strSeries = string.Empty;
                    if (oAttribute != null)
                    {
                        strSeries = oAttribute.Value;
                    }

                    CFanucSeriesAddressing oCNCSeries = new CFanucSeriesAddressing(strSeries, xmlSeries);
                    lstSeries.Add(oCNCSeries);
                }

            }
            catch (Exception oEx)
            {
                throw new Exception(string.Format("Error reading '{0}'. {1} ", CFanucAddressingUtil.XML_DOCUMENT, oEx.Message), oEx.InnerException);
            }

            return lstSeries;
        }
    }
}
