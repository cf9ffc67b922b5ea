/*
 * Groups the absolute, machine and relative positions and the distance to go for one axis behind
 * IAxisPositions. Each value is a FocasPosition carrying its own decimal count and unit.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.Focas;

namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    public class FocasAxisPositions : IAxisPositions
    {
        public short Axis { get; set; }

        public FocasPosition AbsolutePosition { get; set; }

        public FocasPosition MachinePosition { get; set; }

        public FocasPosition RelativePosition { get; set; }

        public FocasPosition DistanceToGo { get; set; }
    }
}
