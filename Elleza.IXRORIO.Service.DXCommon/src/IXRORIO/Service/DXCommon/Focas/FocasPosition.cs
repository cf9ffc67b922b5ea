/*
 * Holds a position as the integer Data together with its Decimal count and Unit. The parameterless
 * constructor leaves these at 0 and at the enum's default.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.Focas;

namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    public class FocasPosition : IPosition
    {
        public FocasPosition() { }

        public FocasPosition(long p_data, short p_decimal, FocasPositionUnit p_unit)
        {
            this.Data = p_data;
            this.Decimal = p_decimal;
            this.Unit = p_unit;
        }

        public long Data { get; set; }

        public short Decimal { get; set; }

        public FocasPositionUnit Unit { get; set; }
    }
}
