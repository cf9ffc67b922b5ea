using Elleza.DX.Common;

namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    /// <summary>
    /// Position
    /// </summary>
    public interface IPosition
    {
        /// <summary>
        /// the value of the position
        /// </summary>
        long Data { get; set; }

        /// <summary>
        /// the decimals of the value - max is 8
        /// </summary>
        short Decimal { get; set; }

        /// <summary>
        /// the unit of the value
        /// </summary>
        FocasPositionUnit Unit { get; set; }
    }

    /// <summary>
    /// the axis positions
    /// </summary>
    public interface IAxisPositions
    {
        /// <summary>
        /// the axis number
        /// </summary>
        short Axis { get; set; }

        /// <summary>
        /// the absolute position of the axis
        /// </summary>
        FocasPosition AbsolutePosition { get; set; }

        /// <summary>
        /// the machine position
        /// </summary>
        FocasPosition MachinePosition { get; set; }

        /// <summary>
        /// the relative position
        /// </summary>
        FocasPosition RelativePosition { get; set; }

        /// <summary>
        /// the distance to go
        /// </summary>
        FocasPosition DistanceToGo { get; set; }
    }
}
