/*
 * Plain pair holding one function both as an unsigned 16-bit number and as text.
 */
using System;

namespace Elleza.IXRORIO.Service.DXCommon.Helper
{
    public class FunctionValues
    {

        public UInt16 FunctionUShort { get; set; }
        public String FunctionString { get; set; }

    }
}
