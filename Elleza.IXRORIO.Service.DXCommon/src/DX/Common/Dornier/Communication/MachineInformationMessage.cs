/*
 * Parses a machine information telegram into a serial number, machine type, software version text
 * and pick counter, all read only when the message is at least 59 long. pick_counter is the only
 * variable exposed through TryGetValue. LogToString prints each field under a byte label equal to
 * its RawData index minus 28.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using Elleza.IXRORIO.Core;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class MachineInformationMessage : ADornierMessage
    {
        #region Members

        private List<DornierVariable> m_supportedDXVariables;

        #endregion Members

        #region Properties

        public DornierMachineType MachineType { get; private set; }

        public uint SerialNumber { get; private set; }

        public string SoftwareVersion { get; private set; }

        public int PickCounter { get; private set; }

        public override List<DornierVariable> SupportedDXVariables
        {
            get
            {
                if (m_supportedDXVariables == null)
                {
                    m_supportedDXVariables = new List<DornierVariable>() { DornierVariable.pick_counter };
                }
                return m_supportedDXVariables;
            }
        }

        #endregion Properties

        #region Constructors

        public MachineInformationMessage(byte[] p_message, EndPoint p_endPoint, bool p_changeEndian) : base(p_message, p_endPoint, p_changeEndian)
        {
            ParseHeader();
            SetMessageData();
        }

        #endregion Constructors

        #region Methods

        public override void SetMessageData()
        {
            // All four fields are set together only from a length of 59, which covers index 58.
            // Below that they fall back to zero, None and empty text.
            if (TotalLength >= 59)
            {
                // Little-endian with index 31 as the low byte: bytes 0x39, 0x30, 0x00, 0x00 give
                // 0x3039 = 12345.
                SerialNumber = ((uint)RawData[31]) | ((uint)RawData[32] << 8) | ((uint)RawData[33] << 16) | ((uint)RawData[34] << 24);
                MachineType = (DornierMachineType)m_messageHelper.GetInfoForByte<DornierMachineType>(RawData[35]);
                SoftwareVersion = string.Empty;
                // Takes the 12 bytes at indices 39 to 50 and converts each byte value straight to
                // one character, with no further decoding.
                for (int i = 39; i <= 50; i++)
                {
                    SoftwareVersion += System.Convert.ToChar(System.Convert.ToInt32(RawData[i])).ToString();
                }
                byte[] pickCounterBuf = { RawData[55], RawData[56], RawData[57], RawData[58] };
                // BitConverter reads these four bytes in the platform's byte order; the
                // p_changeEndian setting is not consulted here.
                PickCounter = System.BitConverter.ToInt32(pickCounterBuf, 0);
            }
            else
            {
                SerialNumber = default;
                MachineType = DornierMachineType.None;
                SoftwareVersion = "";
                PickCounter = default;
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
            // Detail lines appear only for telegram ID 102. Each field's length check only needs
            // that field's own last index, but SetMessageData fills the fields only from 59, so a
            // shorter message prints the defaults.
            if (TelegramID == 102)
            {
                stringBuilder.AppendLine($"Byte #: 3 - 6");
                if (TotalLength >= 35)
                {
                    stringBuilder.AppendLine($"\tSerial Number: {SerialNumber}");
                }
                else
                {
                    stringBuilder.AppendLine("\tNo Serial Number data");
                }
                stringBuilder.AppendLine($"Byte #: 7");
                if (TotalLength >= 36)
                {
                    stringBuilder.AppendLine($"\tByte: {(int)MachineType}");
                    stringBuilder.AppendLine($"\tMachine Type: {MachineType.GetDescription()}");
                }
                else
                {
                    stringBuilder.AppendLine("\tNo Machine Type data");
                }
                // This label is worded differently from the others, but the indices follow the
                // same minus-28 rule: indices 39 to 50 are shown as 11 to 22.
                stringBuilder.AppendLine($"Byte 3: 11 - 22");
                if (TotalLength >= 51)
                {
                    stringBuilder.AppendLine($"\tSoftware Version: {SoftwareVersion}");
                }
                else
                {
                    stringBuilder.AppendLine("\tNo Software Version data");
                }
                stringBuilder.AppendLine($"Byte #: 27 - 30");
                if (TotalLength >= 59)
                {
                    stringBuilder.AppendLine($"\tPick Counter: {PickCounter}");
                }
                else
                {
                    stringBuilder.AppendLine("\tNo Pick Counter data");
                }
            }
            return stringBuilder.ToString();
        }

        public override bool TryGetValue(string p_variableName, out string p_value)
        {
            p_value = string.Empty;
            // Returns the pick counter as decimal text; any other name leaves p_value empty and
            // returns false.
            switch (FindDornierVariable(p_variableName))
            {
                case DornierVariable.pick_counter:
                    p_value = PickCounter.ToString();
                    return true;
                default:
                    return false;
            }
        }

        #endregion Methods
    }
}
