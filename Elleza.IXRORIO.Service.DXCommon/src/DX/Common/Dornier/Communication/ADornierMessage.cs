/*
 * Base for parsed telegrams. The constructor keeps the raw bytes and the sender's IP text, and
 * splits the length into a fixed 28-byte header and the usable data after it. ParseHeader then
 * reads the usability flag, telegram ID and machine number through DornierMessageHelper, using the
 * endian flag given to the constructor. Subclasses supply data parsing, the supported variable
 * list and value lookup.
 */
using Elleza.DX.Common.Dornier.Helpers;
using System;
using System.Collections.Generic;
using System.Net;

namespace Elleza.DX.Common.Dornier.Communication
{
    public abstract class ADornierMessage : IDornierMessage
    {
        public bool IsUsable { get; set; }

        public int TotalLength { get; set; }
        public int HeaderLength { get; set; }

        public int MachineNumber { get; set; }
        public int TelegramID { get; set; }
        public string SourceIPAddress { get; set; }
        public int UsableDataLength { get; set; }

        public byte[] RawData { get; set; }

        protected readonly IDornierMessageHelper m_messageHelper;

        private bool m_changeEndian;

        /// <summary>
        /// p_message must not be null, as its Length is read; creating the helper also enumerates
        /// the network interfaces.
        /// </summary>
        public ADornierMessage(byte[] p_message, EndPoint p_endPoint, bool p_changeEndian)
        {
            m_messageHelper = new DornierMessageHelper();
            RawData = p_message;

            // With no end point SourceIPAddress stays null; a non-IP end point gives "UNKNOWN".
            if (p_endPoint != null)
            {
                var ipEndpoint = p_endPoint as IPEndPoint;
                SourceIPAddress = (ipEndpoint == null) ? "UNKNOWN" : ipEndpoint.Address.ToString();
            }

            TotalLength = p_message.Length;

            // A 35-byte message gives header 28 and usable 7; anything under 28 bytes gives 0 for
            // both.
            HeaderLength = (TotalLength >= 28) ? 28 : 0;
            UsableDataLength = (TotalLength >= 28) ? TotalLength - 28 : 0;
            m_changeEndian = p_changeEndian;
        }

        public abstract string LogToString();

        public virtual void ParseHeader()
        {
            // The machine number sits in bytes 12 to 15, so shorter data leaves the header fields
            // at their defaults.
            if (RawData == null || RawData.Length < 16)
            {
                return;
            }

            IsUsable = m_messageHelper.IsUsable(RawData, m_changeEndian);
            TelegramID = m_messageHelper.GetTelegramID(RawData);
            MachineNumber = m_messageHelper.GetMachineNumber(RawData, m_changeEndian);
        }

        public abstract void SetMessageData();

        public DornierVariable FindDornierVariable(string p_variableName)
        {
            // Matching is against each variable's ToString, case-sensitive and ordinal; no match
            // gives DornierVariable.NONE.
            foreach (DornierVariable variable in this.SupportedDXVariables)
            {
                if (string.Equals(p_variableName, variable.ToString()))
                {
                    return variable;
                }
            }
            return DornierVariable.NONE;
        }

        public abstract bool TryGetValue(string p_variableName, out string p_value);

        public abstract List<DornierVariable> SupportedDXVariables { get; }
    }
}
