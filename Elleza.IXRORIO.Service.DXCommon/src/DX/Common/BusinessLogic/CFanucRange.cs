using System;
using System.Linq;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace Elleza.DX.Common.BusinessLogic
{
    /// <summary>
    /// This class contains a start address, stop address, and the kind of PMC Managment as stored 
    /// in the FanucPMCAddressing.xml file. 
    /// </summary>
    public class CFanucRange
    {
        /// <summary>
        /// Creates an instance of the class
        /// </summary>
        public CFanucRange()
        {}

        /// <summary>
        /// Creates an instance of the class
        /// </summary>
        /// <param name="p_oElement">The XElement in the XML document from which to populate the class</param>
        /// <param name="p_chStartingCharacter">The parent element's name in the XML document</param>
        public CFanucRange(XElement p_oElement, char p_chStartingCharacter)
        {
            // A null element or a missing Start or End leaves every field empty, and IsInRange
            // then always returns false.
            if (p_oElement == null)
            {
                return;
            }

            XAttribute oStartAddress = p_oElement.Attribute("Start");
            XAttribute oEndAddress = p_oElement.Attribute("End");

            if ((oStartAddress == null) || (oEndAddress == null))
            {
                return;
            }

            // The XML holds only the digits, and the letter comes from the parent element. For
            // example, 'G' + "0010" gives "G0010".
            m_sStartAddress = p_chStartingCharacter.ToString() + oStartAddress.Value;
            m_sEndAddress = p_chStartingCharacter.ToString() + oEndAddress.Value;
            // Only the first child element's value becomes KindOfPMC. Later children are ignored,
            // and with no children it stays empty.
            foreach (XElement oElement in p_oElement.Elements())
            {
                m_sKindOfPMC = oElement.Value;
                break;
            }
        }

        /// <summary>
        /// The PMC AAddress of the beginning of the range.
        /// </summary>
        public string StartAddress
        {
            get
            {
                if (!string.IsNullOrEmpty(m_sStartAddress))
                {
                    return m_sStartAddress;
                }
                else
                {
                    return string.Empty;
                }
            }
            set { m_sStartAddress = value; }
        }

        /// <summary>
        /// The PMC Address of the end of the range.
        /// </summary>
        public string EndAddress
        {
            get
            {
                if (!string.IsNullOrEmpty(m_sEndAddress))
                {
                    return m_sEndAddress;
                }
                else
                {
                    return string.Empty;
                }
            }
            set { m_sEndAddress = value; }
        }

        /// <summary>
        /// The kind of CNC management that this class applies to.
        /// </summary>
        public string KindOfPMC
        {
            get
            {
                if (!string.IsNullOrEmpty(m_sKindOfPMC))
                {
                    return m_sKindOfPMC;
                }
                else
                {
                    return string.Empty;
                }
            }
            set { m_sKindOfPMC = value; }
        }

        /// <summary>
        /// Backing data member for EndAddress
        /// </summary>
        private string m_sEndAddress = string.Empty;

        /// <summary>
        /// Backing data member for KindOfPMC
        /// </summary>
        private string m_sKindOfPMC = string.Empty;

        /// <summary>
        /// Backing data member for StartAddress
        /// </summary>
        private string m_sStartAddress = string.Empty;

        /// <summary>
        /// This compares a string to the two values StartAddress and EndAddress. Since Fanuc PMC addressing uses alpha values followed by four
        /// numbers, a general string comparison might work. For example G0010 is greater than G0001 and is less than G0012.
        /// </summary>
        /// <param name="p_sPMCAddress">The address that needs to be tested to see if it falls within Start and End</param>
        /// <returns>True if p_sPMCAddress is at least equal to the starting address and it is at most equal to the end address, False otherwise.</returns>
        public bool IsInRange(string p_sPMCAddress)
        {
            if (string.IsNullOrEmpty(p_sPMCAddress))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.StartAddress))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.EndAddress))
            {
                return false;
            }

            // String.CompareTo is culture-sensitive, not ordinal. It orders same-letter,
            // four-digit addresses numerically: G0011 falls within G0010..G0012. A different
            // letter falls outside, because for example X0010 sorts after G9999.
            if (p_sPMCAddress.CompareTo(this.StartAddress) < 0)
            {
                return false;
            }
            if (p_sPMCAddress.CompareTo(this.EndAddress) > 0)
            {
                return false;
            }

            return true;
        }
    }
}
