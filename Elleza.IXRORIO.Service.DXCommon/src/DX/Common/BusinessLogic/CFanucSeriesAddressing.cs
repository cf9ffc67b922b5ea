using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace Elleza.DX.Common.BusinessLogic
{
    /// <summary>
    /// This class provides accessors for the allowable read/write ranges as well as the Unallowable ranges
    /// </summary>
    public class CFanucSeriesAddressing
    {
        /// <summary>
        /// Returns the allowable ranges this series supports. The returning list is never null or empty.
        /// </summary>
        public List<CFanucAddress> AllowableRanges
        {
            get
            {
                // When the backing field is set, callers get the live list, so adding to it
                // changes this object. A null field yields a fresh list that is discarded.
                return m_lstAllowableAddresses ?? new List<CFanucAddress>();
            }
            protected set { m_lstAllowableAddresses = value; }
        }

        /// <summary>
        /// Returns the ranges this series does not support. The returning list is never null or empty.
        /// </summary>
        public List<CFanucAddress> UnallowableRanges
        {
            get
            {
                return m_lstUnallowableAddresses ?? new List<CFanucAddress>();
            }
            protected set { m_lstUnallowableAddresses = value; }
        }

        /// <summary>
        /// Returns a list of characters that cannot be written to. The returning list is never null or empty.
        /// </summary>
        public List<char> UnallowableStartingCharacters
        {
            get
            {
                return m_lstUnallowableStartingCharacters ?? new List<char>();
            }
            protected set { m_lstUnallowableStartingCharacters = value; }
        }

        /// <summary>
        /// Backing data member for Series.
        /// </summary>
        private string m_sSeries = string.Empty;

        /// <summary>
        /// Returns the series this collection is applicable to.
        /// </summary>
        public string Series
        {
            get
            {
                if (!string.IsNullOrEmpty(m_sSeries))
                {
                    return m_sSeries;
                }
                else
                {
                    return string.Empty;
                }
            }
            protected set { m_sSeries = value; }
        }

        /// <summary>
        /// Backing data member for LastError property
        /// </summary>
        private string m_sLastError = string.Empty;

        /// <summary>
        /// Returns the last error encountered by IsValidRange. The returning string is never 
        /// null and tge returning string length may be zero if not error has been logged.
        /// </summary>
        public string LastError
        {
            get
            {
                if (!string.IsNullOrEmpty(m_sLastError))
                {
                    return m_sLastError;
                }
                else
                {
                    return string.Empty;
                }
            }
            private set { m_sLastError = value; }
        }

        //Backing dat members
        private List<CFanucAddress> m_lstAllowableAddresses = new List<CFanucAddress>();
        private List<CFanucAddress> m_lstUnallowableAddresses = new List<CFanucAddress>();
        private List<char> m_lstUnallowableStartingCharacters = new List<char>();

        /// <summary>
        /// This class handles the reading and writing of the FanucPMCAddressing.xml file.
        /// </summary>
        /// <param name="p_sSeries">The CNC series this class applies to</param>
        /// <param name="p_oElement">An XML Element holding the XML for this class</param>
        public CFanucSeriesAddressing(string p_sSeries, XElement p_oElement)
        {
            // The name is not validated. A null name reads back as empty through Series.
            m_sSeries = p_sSeries;
            loadAddressing(p_oElement);
        }

        /// <summary>
        /// This method opens the XML file searches the Descendants for the "Series" text, then calls several 
        /// subroutines to read the tags to create key/value tags
        /// </summary>
        protected void loadAddressing(XElement p_oElement)
        {
            if(p_oElement == null)
            {
                return;
            }

            // Each loader appends to its own list, so the order does not matter. Calling
            // loadAddressing again would duplicate every entry.
            loadAllowableRanges(p_oElement);

            loadUnallowableRanges(p_oElement);
            
            loadUnallowableCharacters(p_oElement);
        }

        /// <summary>
        /// Gathers all the valid ranges as defined in the XML and adds them to the Allowable ranges list.
        /// </summary>
        /// <param name="p_oElement">The XML node containing the series information</param>
        protected void loadAllowableRanges(XElement p_oElement)
        {
            if (p_oElement == null)
            {
                return;
            }

            IEnumerable<XElement> xmlAllowableRanges = p_oElement.Elements("ValidAddresses");
            // Elements() on the sequence flattens the children of every ValidAddresses block, so
            // several blocks merge into one list.
            foreach (XElement oRangeElement in xmlAllowableRanges.Elements())
            {
                m_lstAllowableAddresses.Add(new CFanucAddress(oRangeElement));
            }
        }

        /// <summary>
        /// Gathers all the invalid ranges as defined in the XML and adds them to the Unallowable ranges list.
        /// </summary>
        /// <param name="p_oElement">The XML node containing the series information</param>
        protected void loadUnallowableRanges(XElement p_oElement)
        {
            if (p_oElement == null)
            {
                return;
            }

            IEnumerable<XElement> xmlInvalidRanges = p_oElement.Elements("InvalidAddresses");
            foreach (XElement oRangeElement in xmlInvalidRanges.Elements())
            {
                m_lstUnallowableAddresses.Add(new CFanucAddress(oRangeElement));
            }
        }

        /// <summary>
        /// Gathers all the invalid characters as defined in the XML and adds them to the Unallowable starting character range list.
        /// </summary>
        /// <param name="p_oElement">The XML node containing the series information</param>
        protected void loadUnallowableCharacters(XElement p_oElement)
        {
            if (p_oElement == null)
            {
                return;
            }

            IEnumerable<XElement> xmlInvalidAddressCharacters = p_oElement.Elements("InvalidAddressCharacters");
            foreach (XElement oValueElement in xmlInvalidAddressCharacters.Elements())
            {
                char chAddress;
                // Only values that are exactly one character are accepted. Longer or empty values
                // are skipped without an error.
                if (char.TryParse(oValueElement.Value, out chAddress))
                {
                    m_lstUnallowableStartingCharacters.Add(chAddress);
                }
            }
        }

        /// <summary>
        /// Searches the valid addresses for a PMC address' ID code that when written to will cause the CNC to trigger the control.
        /// </summary>
        /// <param name="p_sPMCAddress">The PMC address format expects a alpha character followed by 4 numbers. Example G0021</param>
        /// <returns>empty string if it could not be found or the ID code string</returns>
        public string GetAddressIDCode(string p_sPMCAddress)
        {
            string sReturn = string.Empty;

            // The first allowable range that contains the address wins, so the XML order decides
            // between overlapping ranges. The result is empty when none match.
            foreach (CFanucAddress oRange in m_lstAllowableAddresses)
            {
                if (oRange.IsInRange(p_sPMCAddress))
                {
                    sReturn = oRange.IDCode;
                    break;
                }
            }

            return sReturn;
        }

        /// <summary>
        /// This method tests if a range can be written to; for example, QUEST reads from X0131 through X0137 but can only write to X0135; writing
        /// to X0131, X0132, X0133 and X0144 will not trigger the robot to move.
        /// </summary>
        /// <param name="p_lstRange">The list of PMC addresses to be tested</param>
        /// <returns>True if they are valid for the specified CNC series or false if they are not. Find the reason by returning the LastError property</returns>
        public bool IsValidRange(List<string> p_lstRange)
        {
            // Every failure, including a null list, is logged and turned into false plus
            // LastError. Nothing is thrown to the caller.
            try
            {
                if (p_lstRange == null)
                {
                    throw new ArgumentNullException("p_lstRange");
                }
                else if (p_lstRange.Count == 0)
                {
                    // An empty list is rejected. No upper bound on the count is enforced here.
                    throw new Exception(string.Format("A valid PMC address must contain one or two addresses, not {0:N}. ", p_lstRange.Count));
                }

                // Validation stops at the first address that fails, so LastError describes only
                // that one.
                foreach (string strPMCAddress in p_lstRange)
                {
                    validatePMCAddressPattern(strPMCAddress);
                    validatePMCWriteAddress(strPMCAddress);
                }

                // All addresses must share the same uppercased first letter. The pattern check
                // above ensures each string is non-empty, so Substring is safe.
                if (p_lstRange.Count > 1)
                {
                    string strFirstCharacter = string.Empty;
                    foreach (string arrString in p_lstRange)
                    {
                        string strCurrentCharacter = arrString.Substring(0, 1).ToUpper();
                        if (strFirstCharacter.Equals(string.Empty))
                        {
                            strFirstCharacter = strCurrentCharacter;
                        }
                        if (!strCurrentCharacter.Equals(strFirstCharacter))
                        {
                            throw new Exception("The range does not start with the same character. ");
                        }
                        strFirstCharacter = strCurrentCharacter;
                    }
                }
            }
            catch (Exception oEx)
            {
                LastError = oEx.Message;
                Elleza.DX.Common.Logging.DXLogger.Exception(oEx, "");
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method tests if the PMC address pattern is valid.
        /// </summary>
        /// <param name="p_sPMCAddress">The address to test to see if it is a valid PMC address pattern</param>
        public void validatePMCAddressPattern(string p_sPMCAddress)
        {
            // This pattern accepts fewer letters than
            // CFanucAddressingUtil.IsValidPMCAddressPattern. M, N and E addresses are rejected
            // here.
            Regex oRE = new Regex(@"\b(G|F|Y|X|A|R|T|K|C|D)([0-9]{4})\b", RegexOptions.IgnoreCase);

            if (oRE.Matches(p_sPMCAddress).Count != 1)
            {
                throw new ArgumentException(string.Format("The address '{0}' does not match valid pattern of a letter followed by four numbers (i.e. G0123). ", p_sPMCAddress));
            }
        }

        /// <summary>
        /// This method tests if the PMC address pattern is valid for writing.
        /// </summary>
        /// <param name="p_sPMCAddress">The address to test to if writting to this address will generate a PMC control command.</param>
        private void validatePMCWriteAddress(string p_sPMCAddress)
        {
            // A leading space yields an empty string after Trim, TryParse then fails, and the
            // exception below is thrown.
            string strFirstLetter = p_sPMCAddress.Substring(0, 1).Trim().ToUpper();
            char chFirstLetter;

            if (!char.TryParse(strFirstLetter, out chFirstLetter))
            {
                throw new Exception(string.Format("The first character, '{0}', in the '{1}' range is not valid. ", strFirstLetter, p_sPMCAddress));
            }

            // The checks run in this order: forbidden letter, then forbidden range, then
            // membership in an allowed range. A forbidden range therefore overrides an overlapping
            // allowed one.
            if (m_lstUnallowableStartingCharacters.Contains(chFirstLetter))
            {
                throw new Exception(string.Format("Addresses in the '{0}' range cannot be written to. ", strFirstLetter));
            }

            foreach (CFanucAddress oRange in m_lstUnallowableAddresses)
            {
                if (oRange.IsInRange(p_sPMCAddress))
                {
                    throw new Exception(string.Format("The PMC address '{0}' cannot be written to. ", p_sPMCAddress));
                }
            }

            // An address must lie inside at least one allowed range. With no allowed ranges
            // loaded, every address fails.
            bool isInsideRange = false;
            foreach (CFanucAddress oRange in m_lstAllowableAddresses)
            {
                if (oRange.IsInRange(p_sPMCAddress))
                {
                    isInsideRange = true;
                    break;
                }
            }
            if (!isInsideRange)
            {
                throw new Exception(string.Format("PMC address '{0}' does not fall within any acceptable ranges", p_sPMCAddress));
            }
        }

    }
}
