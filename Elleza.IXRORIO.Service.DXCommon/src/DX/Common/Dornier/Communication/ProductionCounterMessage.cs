/*
 * Parses a production counter telegram into a piece length in whole meters and exposes it as the
 * piece_length variable. The length is read only when the unit byte at RawData[36] says
 * centimeters. LogToString prints the value and the unit when the message is at least 37 long.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class ProductionCounterMessage : ADornierMessage
    {
        #region Types

        /// <summary>Data block code byte of a production counter telegram.</summary>
        public enum DataBlockCode
        {
            ProductionBlockRequest = 0x01
        }

        /// <summary>Which counters a production counter request asks for.</summary>
        public enum ProductionCounterRequest
        {
            CountersSinceStopMessage = 0x02
        }

        #endregion Types

        #region Members

        private List<DornierVariable> m_supportedDXVariables;

        #endregion Members

        #region Properties

        public DornierPieceLengthUnit LengthUnit { get; private set; }

        public Double PieceLengthInMeters { get; private set; }

        public override List<DornierVariable> SupportedDXVariables
        {
            get
            {
                if (m_supportedDXVariables == null)
                {
                    m_supportedDXVariables = new List<DornierVariable>() { DornierVariable.piece_length };
                }
                return m_supportedDXVariables;
            }
        }

        #endregion Properties

        #region Constructors

        public ProductionCounterMessage(byte[] p_message, EndPoint p_endPoint, bool p_changeEndian) : base(p_message, p_endPoint, p_changeEndian)
        {
            ParseHeader();
            SetMessageData();
        }

        #endregion Constructors

        #region Methods

        public override void SetMessageData()
        {
            // With a length below 37, neither property is assigned, so both keep their defaults: a
            // length of zero and the enum's zero value.
            if (TotalLength >= 37)
            {
                LengthUnit = (DornierPieceLengthUnit)System.Convert.ToInt32(RawData[36]);
                if (LengthUnit == DornierPieceLengthUnit.Centimeters)
                {
                    // A little-endian 32-bit centimeter count at indices 32 to 35, with index 32
                    // as the low byte.
                    UInt32 value = ((UInt32)RawData[32]) | ((UInt32)RawData[33] << 8) | ((UInt32)RawData[34] << 16) | ((UInt32)RawData[35] << 24);
                    // Divides by 100 and rounds to whole meters using Math.Round's default
                    // round-half-to-even rule: 12345 cm gives 123.45 and then 123, and 250 cm
                    // gives 2.5 and then 2.
                    PieceLengthInMeters = Math.Round(value / 100.0);
                }
                else
                {
                    // Any other unit yields 0 meters instead of a conversion.
                    PieceLengthInMeters = 0.0;
                }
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
            if (TotalLength >= 37)
            {
                stringBuilder.AppendLine($"Byte #: 4-7");
                // Multiplies the rounded meters back by 100, so 12345 cm is logged as 12300, not
                // as the raw count. Labels 4-7 and 8 are RawData indices 32-35 and 36 minus 28.
                stringBuilder.AppendLine($"\tValue: {PieceLengthInMeters * 100.0}");
                stringBuilder.AppendLine($"Byte #: 8");
                stringBuilder.AppendLine($"\tUnit for piece length: {LengthUnit.ToString()}");
            }
            else
            {
                stringBuilder.AppendLine($"\tNo info to display");
            }
            return stringBuilder.ToString();
        }

        public override bool TryGetValue(string p_variableName, out string p_value)
        {
            p_value = string.Empty;
            switch (FindDornierVariable(p_variableName))
            {
                case DornierVariable.piece_length:
                    // Convert.ToInt32 turns the already rounded double into an integer string; for
                    // example, 123.0 gives "123".
                    p_value = Convert.ToInt32(PieceLengthInMeters).ToString();
                    return true;
                default:
                    return false;
            }
        }

        #endregion Methods
    }
}
