/*
 * Parses a machine status telegram from the flag byte at RawData[30]. Bit 7 becomes CycleStatus
 * and, when it is set, the lowest other set bit (bit 2 is skipped) picks an EllezaDornierStopCode.
 * TryGetValue reads back the cycle status, stop code and stop description as strings. LogToString
 * prints all eight flag bits and, for telegram ID 15, the pick count byte at RawData[31].
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Elleza.IXRORIO.Core;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class MachineStatusDataMessage : ADornierMessage
    {
        #region Members

        private List<DornierVariable> m_supportedDXVariables;

        #endregion Members

        #region Properties

        public EllezaDornierStopCode EllezaStopCode { get; private set; }

        public bool CycleStatus { get; private set; }

        /// <summary>
        /// Built once on first access and then reused.
        /// </summary>
        public override List<DornierVariable> SupportedDXVariables
        {
            get
            {
                if (m_supportedDXVariables == null)
                {
                    m_supportedDXVariables = new List<DornierVariable>() { DornierVariable.cycle_status,
                                                                           DornierVariable.stop_code,
                                                                           DornierVariable.stop_description };
                }
                return m_supportedDXVariables;
            }
        }

        #endregion Properties

        #region Constructors

        public MachineStatusDataMessage(byte[] p_message, EndPoint p_endPoint, bool p_changeEndian) : base(p_message, p_endPoint, p_changeEndian)
        {
            ParseHeader();
            SetMessageData();
        }

        #endregion Constructors

        #region Methods

        public override void SetMessageData()
        {
            // NA is the result unless a matching flag bit is found, including when the message is
            // short or bit 7 is clear.
            EllezaStopCode = EllezaDornierStopCode.NA;
            if (TotalLength >= 31)
            {
                // Wrapping the byte in an int gives 32 bits whose indices 0 to 7 are the byte's
                // bits from the least significant upward; for example, 0x88 sets bits 3 and 7.
                BitArray bitArray = new BitArray(new int[] { RawData[30] });
                CycleStatus = bitArray[7];
                // Stop bits are only examined when bit 7 is set; with bit 7 clear, CycleStatus is
                // false and the code stays NA.
                if (CycleStatus)
                {
                    // Scans bits 0 to 6 from the low end and returns at the first set bit other
                    // than bit 2, so when several are set only the lowest counts. For example,
                    // 0x84 has bits 2 and 7 set; bit 2 is skipped, nothing else is set, and the
                    // code stays NA.
                    for (int i = 0; i < 7; i++)
                    {
                        if (bitArray[i])
                        {
                            if (i == 2)
                            {
                                continue;
                            }
                            // The bit index is cast directly to DornierMachineStatusBit. A bit
                            // that maps to PickCount ends the scan but leaves the code at NA.
                            DornierMachineStatusBit bit = (DornierMachineStatusBit)i;
                            switch (bit)
                            {
                                case DornierMachineStatusBit.PickCount:
                                    break;
                                case DornierMachineStatusBit.DeclaredStop:
                                    EllezaStopCode = EllezaDornierStopCode.DeclaredStop;
                                    break;
                                case DornierMachineStatusBit.CountedStop:
                                    EllezaStopCode = EllezaDornierStopCode.CountedStop;
                                    break;
                                case DornierMachineStatusBit.OtherStop:
                                    EllezaStopCode = EllezaDornierStopCode.OtherStop;
                                    break;
                                case DornierMachineStatusBit.HandStop:
                                    EllezaStopCode = EllezaDornierStopCode.HandStop;
                                    break;
                                case DornierMachineStatusBit.WarpStop:
                                    EllezaStopCode = EllezaDornierStopCode.WarpStop;
                                    break;
                                case DornierMachineStatusBit.FillingStop:
                                    EllezaStopCode = EllezaDornierStopCode.FillingStop;
                                    break;
                            }
                            return;
                        }
                    }
                }
            }
            else
            {
                // A message too short to hold the flag byte reports CycleStatus true with stop
                // code NA.
                CycleStatus = true;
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
            if (TotalLength >= 31)
            {
                byte flags = RawData[30];
                BitArray bits = new BitArray(new int[1] { flags });
                stringBuilder.AppendLine($"Byte #: 2");
                for (int i = 0; i < 8; i++)
                {
                    stringBuilder.AppendLine($"\tBit {i}: {(bits[i] ? 1 : 0)}: {((DornierMachineStatusBit)i).GetDescription()}");
                }
                // The flag section prints for any telegram ID once the byte exists, while the pick
                // count section below needs ID 15.
                stringBuilder.AppendLine($"\tCycle Status: {(CycleStatus ? "IDLE" : "CYCLING")}");
                stringBuilder.AppendLine($"\tStop Code: {EllezaStopCode.GetDescription()}");
            }
            else
            {
                stringBuilder.AppendLine("\tNo Machine Status data");
            }
            if (TelegramID == 15)
            {
                stringBuilder.AppendLine($"Byte #: 3");
                if (TotalLength >= 32)
                {
                    stringBuilder.AppendLine($"\tPick Count: {(int)RawData[31]}");
                }
                else
                {
                    stringBuilder.AppendLine("\tNo Pick Count data");
                }
            }
            return stringBuilder.ToString();
        }

        public override bool TryGetValue(string p_variableName, out string p_value)
        {
            p_value = string.Empty;
            switch (FindDornierVariable(p_variableName))
            {
                case DornierVariable.cycle_status:
                    // Cycle status maps to "1" or "0", the stop code to the enum's integer value,
                    // and the description to its GetDescription text.
                    p_value = CycleStatus ? "1" : "0";
                    return true;
                case DornierVariable.stop_code:
                    p_value = ((int)EllezaStopCode).ToString();
                    return true;
                case DornierVariable.stop_description:
                    p_value = EllezaStopCode.GetDescription();
                    return true;
                default:
                    return false;
            }
        }

        #endregion Methods
    }
}
