/*
 * Turns the values a provider stored in a ModbusTCPFunction after a read into display text. One
 * method maps digital signal codes or counter values, and the other formats a value by read
 * function and ModbusDataType. Both return an empty string when no case matches.
 */
using Elleza.DX.Common;
using Elleza.IXRORIO.Service.DXCommon.Modbus.Data;
using System;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXCommon.Helper
{
    public static class SRCHelper
    {
        /// <summary>
        /// Names that do not contain "counter" (case-sensitive) map the code in RegisterValue: 1 or
        /// 4 give HIGH, 2 or 5 give LOW, 3 gives ALTERNATING, and any other code, including 0,
        /// keeps the empty string. Names containing it return IntRegisterValue as decimal text,
        /// e.g. 1234 gives "1234".
        /// </summary>
        public static String GetDigitalValue(String p_variableName, ModbusTCPFunction p_func)
        {
            String l_strVariableValue = string.Empty;

            if (!p_variableName.Contains("counter"))
            {
                if (p_func.RegisterValue == 1 || p_func.RegisterValue == 4)
                    l_strVariableValue = Constants.HIGH;
                else if (p_func.RegisterValue == 2 || p_func.RegisterValue == 5)
                    l_strVariableValue = Constants.LOW;
                else if (p_func.RegisterValue == 3)
                    l_strVariableValue = Constants.ALTERNATING;
            }
            else
            {
                l_strVariableValue = p_func.IntRegisterValue.ToString();
            }

            return l_strVariableValue;
        }

        /// <summary>
        /// Coil and discrete-input reads ignore p_dataType and give "0" or "1". For register reads,
        /// Hex prints RegisterValue in uppercase without padding (255 gives "FF"), Text turns it
        /// into one character (65 gives "A"), and Float returns the stored text, which is "--" when
        /// no float was formed. Any other combination returns an empty string.
        /// </summary>
        public static string GetValueForDataType(ModbusTCPFunction p_data, ModbusDataType p_dataType)
        {
            if (p_data.ReadFunction == ReadFunctionTypes.ReadCoils)
            {
                if (!p_data.CoilValue)
                    return "0";
                else
                    return "1";
            }
            else if (p_data.ReadFunction == ReadFunctionTypes.ReadDiscreteInputs)
            {
                if (!p_data.DiscreteInputValue)
                    return "0";
                else
                    return "1";
            }
            else if (p_data.ReadFunction == ReadFunctionTypes.ReadHoldingRegisters ||
                p_data.ReadFunction == ReadFunctionTypes.ReadInputRegisters)
            {
                if (p_dataType == ModbusDataType.Int)
                    return p_data.RegisterValue.ToString();
                else if (p_dataType == ModbusDataType.Int2)
                    return p_data.IntRegisterValue.ToString();
                else if (p_dataType == ModbusDataType.Hex)
                    return p_data.RegisterValue.ToString("X");
                else if (p_dataType == ModbusDataType.Text)
                    return Convert.ToChar(p_data.RegisterValue).ToString();
                else if (p_dataType == ModbusDataType.Float)
                    return p_data.RegisterValue32BitFloatByteSwap;
            }

            return string.Empty;
        }
    }
}
