/*
 * Flat record of one axis's status readings: alarm status, program and sequence numbers, feedrate,
 * spindle speed and four positions. All are plain long values, without the decimal count or unit
 * that FocasPosition carries.
 */
namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    public class FocasInformation
    {
        public short Axis { get; set; }

        public long AlarmStatus { get; set; }

        public long ProgramNumber { get; set; }

        public long MainProgramNumber { get; set; }

        public long SequenceNumber { get; set; }

        public long ActualFeedrate { get; set; }

        public long ActualSpindleSpeed { get; set; }

        public long AbsolutePosition { get; set; }

        public long MachinePosition { get; set; }

        public long RelativePosition { get; set; }

        public long DistanceToGo { get; set; }
    }
}
