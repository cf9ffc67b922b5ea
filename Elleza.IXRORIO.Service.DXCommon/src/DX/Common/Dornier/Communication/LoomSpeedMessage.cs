/*
 * Parses a loom speed telegram. After the base header parse it reads a 16-bit speed from the raw
 * bytes and serves it as loom_speed, the only supported variable. LogToString dumps the header
 * fields and, for telegram ID 42, the function code byte and the speed.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class LoomSpeedMessage : ADornierMessage
    {
        #region Members

        private List<DornierVariable> m_supportedDXVariables;

        #endregion Members

        #region Properties

        public int LoomSpeed { get; private set; }

        /// <summary>
        /// Built on first access and then reused, so every call returns the same list instance.
        /// </summary>
        public override List<DornierVariable> SupportedDXVariables
        {
            get
            {
                if (m_supportedDXVariables == null)
                {
                    m_supportedDXVariables = new List<DornierVariable>() { DornierVariable.loom_speed };
                }
                return m_supportedDXVariables;
            }
        }

        #endregion Properties

        #region Constructors

        public LoomSpeedMessage(byte[] p_message, EndPoint p_endPoint, bool p_changeEndian) : base(p_message, p_endPoint, p_changeEndian)
        {
            ParseHeader();
            SetMessageData();
        }

        #endregion Constructors

        #region Methods

        public override void SetMessageData()
        {
            // The speed is big-endian across index 31 (high byte) and index 32 (low byte): bytes
            // 0x01 and 0x2C give 256 + 44 = 300. Shorter messages give a speed of 0.
            if (TotalLength >= 33)
            {
                LoomSpeed = RawData[32] | ((RawData[31] << 8));
            }
            else
            {
                LoomSpeed = 0;
            }
        }

        public override string LogToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine($"Is Usable: {IsUsable}");
            stringBuilder.AppendLine($"Source IP: {SourceIPAddress}");
            stringBuilder.AppendLine($"Raw Data: {System.BitConverter.ToString(RawData)}");
            stringBuilder.AppendLine($"Usable Data Length: {UsableDataLength}");
            stringBuilder.AppendLine($"Machine Number: {MachineNumber}");
            stringBuilder.AppendLine($"Telegram ID: {TelegramID}");
            // Detail lines appear only for telegram ID 42. Each field prints only when the length
            // covers its index: RawData[30] for the function code and RawData[32] for the speed.
            if (TelegramID == 42)
            {
                if (TotalLength >= 31)
                {
                    stringBuilder.AppendLine($"Function Code Value: {RawData[30]}");
                }
                else
                {
                    stringBuilder.AppendLine("No Function Code data");
                }
                if (TotalLength >= 33)
                {
                    stringBuilder.AppendLine($"Speed Value: {LoomSpeed}");
                }
                else
                {
                    stringBuilder.AppendLine("No Speed data");
                }
            }
            return stringBuilder.ToString();
        }

        public override bool TryGetValue(string p_variableName, out string p_value)
        {
            p_value = string.Empty;
            // Only loom_speed is answered; for any other name p_value stays empty and false is
            // returned.
            if (FindDornierVariable(p_variableName) == DornierVariable.loom_speed)
            {
                p_value = LoomSpeed.ToString();
                return true;
            }
            return false;
        }

        #endregion Methods
    }
}
