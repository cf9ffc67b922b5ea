/*
 * Holds one Modbus request and its outcome: the textual address, the read or write kind, and the
 * coil, discrete-input and register values that a provider fills in or writes from. Instances are
 * ordered by CompareTo and copied by Clone. The constructor starts the address empty, both kinds
 * at NONE and the float text at "--" until a read produces one.
 */
using Elleza.DX.Common;
using System;

namespace Elleza.IXRORIO.Service.DXCommon.Modbus.Data
{
    public class ModbusTCPFunction : IComparable<ModbusTCPFunction>, ICloneable
    {
        public string Address { get; set; }

        public ReadFunctionTypes ReadFunction { get; set; }

        public WriteFunctionTypes WriteFunction { get; set; }

        public bool CoilValue { get; set; }

        public bool DiscreteInputValue { get; set; }

        public ushort RegisterValue { get; set; }

        public int IntRegisterValue { get; set; }

        public string RegisterValue32BitFloatByteSwap { get; set; }

        public ModbusTCPFunction()
        {
            Address = string.Empty;
            ReadFunction = ReadFunctionTypes.NONE;
            WriteFunction = WriteFunctionTypes.NONE;
            CoilValue = false;
            DiscreteInputValue = false;
            RegisterValue = 0;
            RegisterValue32BitFloatByteSwap = "--";
        }

        /// <summary>
        /// The fields are compared in order, and the first one that differs decides the result.
        /// WriteFunction and IntRegisterValue are not compared.
        /// </summary>
        public int CompareTo(ModbusTCPFunction p_oOther)
        {
            // Address ordering is a culture-sensitive string comparison, so "10" sorts before "9".
            // A null Address on this instance would throw, and the constructor's empty default
            // avoids that.
            int iResult = Address.CompareTo(p_oOther.Address);
            if (iResult == 0) iResult = ReadFunction.CompareTo(p_oOther.ReadFunction);
            if (iResult == 0) iResult = CoilValue.CompareTo(p_oOther.CoilValue);
            if (iResult == 0) iResult = DiscreteInputValue.CompareTo(p_oOther.DiscreteInputValue);
            if (iResult == 0) iResult = RegisterValue.CompareTo(p_oOther.RegisterValue);
            return iResult;
        }

        /// <summary>
        /// Produces a new instance carrying every property except IntRegisterValue, which stays 0
        /// in the copy.
        /// </summary>
        public object Clone()
        {
            ModbusTCPFunction oResult = new ModbusTCPFunction();

            oResult.Address = this.Address;
            oResult.ReadFunction = this.ReadFunction;
            oResult.WriteFunction = this.WriteFunction;
            oResult.CoilValue = this.CoilValue;
            oResult.DiscreteInputValue = this.DiscreteInputValue;
            oResult.RegisterValue = this.RegisterValue;
            oResult.RegisterValue32BitFloatByteSwap = this.RegisterValue32BitFloatByteSwap;

            return oResult;
        }
    }
}
