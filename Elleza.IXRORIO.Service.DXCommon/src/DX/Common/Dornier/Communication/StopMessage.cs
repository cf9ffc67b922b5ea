/*
 * Parses a stop telegram in the same way as MachineStatusDataMessage. Bit 7 of RawData[30] gives
 * CycleStatus and, when it is set, the lowest other set bit except bit 2 selects an
 * EllezaDornierStopCode. The difference is the OtherStop bit, which checkOtherStopCode refines
 * into a piece-length stop using bytes 31 and 33. TryGetValue reads back the cycle status, stop
 * code and description, and LogToString prints details only for telegram ID 11.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Elleza.IXRORIO.Core;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class StopMessage : ADornierMessage
    {
        #region Members

        private List<DornierVariable> m_supportedDXVariables;

        #endregion Members

        #region Properties

        public EllezaDornierStopCode EllezaStopCode { get; private set; }

        public bool CycleStatus { get; private set; }

        /// <summary>
        /// Built on first access and reused afterwards.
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

        public StopMessage(byte[] p_message, EndPoint p_endPoint, bool p_changeEndian) : base(p_message, p_endPoint, p_changeEndian)
        {
            ParseHeader();
            SetMessageData();
        }

        #endregion Constructors

        #region Methods

        public override void SetMessageData()
        {
            // Reset to NA first. It stays NA when the message is short, bit 7 is clear, no bit
            // from 0 to 6 other than bit 2 is set, or the first set bit maps to PickCount.
            EllezaStopCode = EllezaDornierStopCode.NA;
            if (TotalLength >= 31)
            {
                // A BitArray over an int holding the byte: index 0 is the least significant bit,
                // so 0x81 sets indices 0 and 7.
                BitArray bitArray = new BitArray(new int[] { RawData[30] });
                CycleStatus = bitArray[7];
                if (CycleStatus)
                {
                    // The first set bit ends the method, so lower indices take priority. For
                    // example, 0x84 has only bit 2 set besides bit 7; bit 2 is skipped, so the
                    // code stays NA.
                    for (int i = 0; i < 7; i++)
                    {
                        if (bitArray[i])
                        {
                            if (i == 2)
                            {
                                continue;
                            }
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
                                    // Unlike the other cases, the stop code here depends on
                                    // further bytes of the message.
                                    EllezaStopCode = checkOtherStopCode();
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
                // Too short to hold the flag byte, so it is reported as CycleStatus true with stop
                // code NA.
                CycleStatus = true;
            }
        }

        /// <summary>
        /// Refines OtherStop. It needs a length of at least 34 so that index 33 exists, and
        /// RawData[31] equal to 4. Then RawData[33] of 4 gives PieceLength1ReachedStop and 8 gives
        /// PieceLength2ReachedStop; every other combination stays OtherStop. Example: byte 31 = 4
        /// and byte 33 = 8 give PieceLength2ReachedStop.
        /// </summary>
        private EllezaDornierStopCode checkOtherStopCode()
        {
            if (TotalLength < 34)
            {
                return EllezaDornierStopCode.OtherStop;
            }
            if (RawData[31] != 4)
            {
                return EllezaDornierStopCode.OtherStop;
            }
            switch (RawData[33])
            {
                case 4:
                    return EllezaDornierStopCode.PieceLength1ReachedStop;
                case 8:
                    return EllezaDornierStopCode.PieceLength2ReachedStop;
                default:
                    return EllezaDornierStopCode.OtherStop;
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
            // All detail lines, including the flag bits, print only for telegram ID 11, whereas
            // MachineStatusDataMessage prints its flag bits for any ID. Byte labels are RawData
            // indices minus 28.
            if (TelegramID == 11)
            {
                if (TotalLength >= 31)
                {
                    byte flags = RawData[30];
                    BitArray bits = new BitArray(new int[1] { flags });
                    stringBuilder.AppendLine($"Byte #: 2");
                    for (int i = 0; i < 8; i++)
                    {
                        stringBuilder.AppendLine($"\tBit {i}: {(bits[i] ? 1 : 0)}: {((DornierMachineStatusBit)i).GetDescription()}");
                    }
                    stringBuilder.AppendLine($"\tCycle Status: {(CycleStatus ? "IDLE" : "CYCLING")}");
                }
                else
                {
                    stringBuilder.AppendLine("\tNo Machine Status data");
                }
                // The stop code line sits under byte 3 because RawData[31] is the byte that
                // checkOtherStopCode compares with 4.
                if (TotalLength >= 32)
                {
                    stringBuilder.AppendLine($"Byte #: 3");
                    stringBuilder.AppendLine($"\tByte: {(int)RawData[31]}");
                    stringBuilder.AppendLine($"\tStop Code: {EllezaStopCode.GetDescription()}");
                }
                else
                {
                    stringBuilder.AppendLine("\tNo Stop Code data");
                }
                stringBuilder.AppendLine($"Byte #: 5");
                if (TotalLength >= 34)
                {
                    // The error byte is looked up through GetInfoForByte for display only;
                    // SetMessageData compares the same byte directly with 4 and 8.
                    DornierStopErrorCode errorCode = (DornierStopErrorCode)m_messageHelper.GetInfoForByte<DornierStopErrorCode>(RawData[33]);
                    stringBuilder.AppendLine($"\tByte: {(int)RawData[33]}");
                    stringBuilder.AppendLine($"\tError Code: {errorCode.GetDescription()}");
                }
                else
                {
                    stringBuilder.AppendLine("\tNo Error Code data");
                }
                stringBuilder.AppendLine($"Byte #: 6");
                // Byte 6, at RawData[34], is printed only as its raw number.
                if (TotalLength >= 35)
                {
                    stringBuilder.AppendLine($"\tByte: {(int)RawData[34]}");
                }
                else
                {
                    stringBuilder.AppendLine("\tByte: No Error Information data");
                }
            }
            return stringBuilder.ToString();
        }

        public override bool TryGetValue(string p_variableName, out string p_value)
        {
            p_value = string.Empty;
            // Uses the same mapping as MachineStatusDataMessage: "1" or "0" for cycle status, the
            // enum's integer value for the stop code, and its description text.
            switch (FindDornierVariable(p_variableName))
            {
                case DornierVariable.cycle_status:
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
