/*
 * Groups one tool offset's measurement kind, offset type and position value; the position carries
 * its own decimal count and unit.
 */
namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    public class FocasToolOffset
    {
        public FocasToolOffsetMeasurement Measurement { get; set; }

        public FocasToolOffsetType Type { get; set; }

        public FocasPosition Position { get; set; }
    }
}
