/*
 * Builds a set of PMC address ranges from an XML element and answers whether an address string
 * falls in any of them. The constructor reads the IDCode, StartCharacter and Notes attributes,
 * then turns every child element into a CFanucRange that shares the start character. IsInRange
 * asks each range in turn and stops at the first that accepts the address.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Elleza.DX.Common.BusinessLogic
{
    public class CFanucAddress
    {
        private char m_chStartCharacter;
        private List<CFanucRange> m_lstRange = new List<CFanucRange>();
        private string m_sIDCode = string.Empty;
        private string m_sNotes = string.Empty;

        public CFanucAddress(XElement p_oElement)
        {
            // A null element leaves every property at its default and the range list empty.
            if (p_oElement == null)
                return;

            XAttribute idcode = p_oElement.Attribute("IDCode");
            XAttribute startCharacter = p_oElement.Attribute("StartCharacter");
            XAttribute notes = p_oElement.Attribute("Notes");

            IDCode = idcode == null ? string.Empty : idcode.Value;
            // Char.TryParse needs exactly one character, so "X" gives 'X', while "" or "XY" leaves
            // the default '\0'.
            if (startCharacter != null && Char.TryParse(startCharacter.Value, out var c))
                StartCharacter = c;
            Notes = notes == null ? string.Empty : notes.Value;

            // Without a start character no ranges are loaded, so IsInRange then returns false for
            // every address.
            if (StartCharacter == char.MinValue)
                return;

            foreach( var element in p_oElement.Elements())
            {
                // Every child element becomes a range whatever its element name, and each receives
                // the same start character.
                m_lstRange.Add(new CFanucRange(element, m_chStartCharacter));
            }
        }

        public string IDCode
        {
            get
            {
                if (!string.IsNullOrEmpty(m_sIDCode))
                    return m_sIDCode;
                return string.Empty;
            }
            protected set
            {
                m_sIDCode = value;
            }
        }

        public char StartCharacter
        {
            get
            {
                return m_chStartCharacter;
            }
            protected set
            {
                m_chStartCharacter = value;
            }

        }

        public string Notes
        {
            get
            {
                if (!string.IsNullOrEmpty(m_sNotes))
                    return m_sNotes;
                return string.Empty;
            }
            protected set
            {
                m_sNotes = value;
            }
        }

        public List<CFanucRange> Ranges
        {
            get
            {
                // Falls back to a fresh empty list only when a derived class has set the field to
                // null, so callers never get null.
                return m_lstRange ?? new List<CFanucRange>();
            }
            protected set
            {
                m_lstRange = value;
            }
        }

        /// <summary>
        /// Checks if the specified PMC address string is in the range defined by this address
        /// </summary>
        /// <param name="p_sPMCAddress">the PMC address string</param>
        /// <returns>true if it is in the range defined by this address</returns>
        public bool IsInRange(string p_sPMCAddress)
        {
            // Returns true on the first matching range; with no ranges the result is false.
            bool inRange = false;

            foreach (var r in Ranges)
            {
                if (r.IsInRange(p_sPMCAddress))
                {
                    inRange = true;
                    break;
                }
            }
            return inRange;
        }
    }
}
