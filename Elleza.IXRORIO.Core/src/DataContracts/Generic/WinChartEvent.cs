/*
 * Records one WinChart event: its date, its tool and section, and the limit, spindle, coolant,
 * feed and adaptive values stored with it. IDEvent, EventDate, Tool and Section are non-nullable
 * and read as 0 or DateTime.MinValue on a new object. Every other property is nullable, so an
 * absent value reads as null rather than zero.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class WinChartEvent
    {
        public int IDEvent { get; set; }
        public DateTime EventDate { get; set; }
        public int Tool { get; set; }
        public int Section { get; set; }
        /// <summary>
        /// The byte? properties (Channel, TimeSlice, EventCode, Alarm, SlopeMode and the Adaptive
        /// and IsWork ones) hold 0 to 255 or null. The int? properties take wider values.
        /// </summary>
        public byte? Channel { get; set; }
        public byte? TimeSlice { get; set; }
        public int? SliceTime { get; set; }
        public byte? EventCode { get; set; }
        public byte? Alarm { get; set; }
        public int? Idle { get; set; }
        public int? Peak { get; set; }
        public int? ExtremeLimit { get; set; }
        public int? WearLimit { get; set; }
        public int? Learned { get; set; }
        public int? UndercutLimit { get; set; }
        public int? SpindleHi { get; set; }
        public int? SpindleLo { get; set; }
        public int? SpindleTarget { get; set; }
        public int? Coolant1 { get; set; }
        public int? Coolant2 { get; set; }
        public int? Coolant3 { get; set; }
        public int? Coolant4 { get; set; }
        public int? WearFeed { get; set; }
        public int? ExtremeFeed { get; set; }
        public int? MaxFeed { get; set; }
        public int? ApproachFeed { get; set; }
        public int? LoPass { get; set; }
        public byte? SlopeMode { get; set; }
        public int? GainHP { get; set; }
        public byte? AdaptiveEnabled { get; set; }
        public byte? AdaptiveSawtoothEnabled { get; set; }
        public int? HeadwallResponse { get; set; }
        public int? TargetWindow { get; set; }
        public int? AdaptiveToolResponse { get; set; }
        public int? ToothPeriod { get; set; }
        public int? AdaptiveTarget { get; set; }
        public int? LearnedWork { get; set; }
        public byte? WearIsWork { get; set; }
        public byte? UndercutIsWork { get; set; }
    }
}
