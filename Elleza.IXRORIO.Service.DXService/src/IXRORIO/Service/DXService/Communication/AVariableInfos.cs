/*
 * Base for typed variable descriptions: each subclass supplies the value, and the base holds its
 * input name, address, Modbus read function and data type.
 */
using Elleza.DX.Common;

namespace Elleza.IXRORIO.Service.DXService.Communication
{
    public abstract class AVariableInfos<T>
    {
        public abstract T Variable { get; set; }

        public string AnalogOrDigital { get; set; }
        public string InputName { get; set; }
        public string Address { get; set; }
        public ReadFunctionTypes ReadFunctionType { get; set; }
        public ModbusDataType DataType { get; set; }

    }
}
