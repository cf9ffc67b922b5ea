/*
 * Holds one recorded event row. Its ids have names that match the keys of TMACHeader, TMACTool,
 * TMACSection, TMACJob and TMACDataAssociation, and it also has a caronDataId. Only the ids and
 * eventDate are required. Every other value is nullable, and the byte-typed ones can hold only 0
 * through 255.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    public class TMACEvent
    {
        public int TMACEventId { get; set; }
        public int TMACHeaderId { get; set; }
        public int TMACToolId { get; set; }
        public int TMACSectionId { get; set; }
        public int TMACJobId { get; set; }
        public int TMACDataAssociationId { get; set; }
        public int caronDataId { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the offset with the time, so events from different zones stay
        /// comparable by instant.
        /// </summary>
        public DateTimeOffset eventDate { get; set; }
        public byte? channel { get; set; }
        public byte? timeSlice { get; set; }
        public int? sliceTime { get; set; }
        public byte? eventCode { get; set; }
        public byte? alarm { get; set; }
        public int? idle { get; set; }
        public int? peak { get; set; }
        public int? extremeLimit { get; set; }
        public int? wearLimit { get; set; }
        public int? learned { get; set; }
        public int? undercutLimit { get; set; }
        public int? spindleHi { get; set; }
        public int? spindleLo { get; set; }
        public int? spindleTarget { get; set; }
        public int? coolant1 { get; set; }
        public int? coolant2 { get; set; }
        public int? coolant3 { get; set; }
        public int? coolant4 { get; set; }
        public int? wearFeed { get; set; }
        public int? extremeFeed { get; set; }
        public int? maxFeed { get; set; }
        public int? approachFeed { get; set; }
        public int? loPass { get; set; }
        /// <summary>
        /// slopeMode and the enabled and is-work flags are bytes, not bools, so they can store more
        /// than two states.
        /// </summary>
        public byte? slopeMode { get; set; }
        public int? gainHP { get; set; }
        public byte? adaptiveEnabled { get; set; }
        public byte? adaptiveSawtoothEnabled { get; set; }
        public int? headwallResponse { get; set; }
        public int? targetWindow { get; set; }
        public int? adaptiveToolResponse { get; set; }
        public int? toothPeriod { get; set; }
        public int? adaptiveTarget { get; set; }
        public int? learnedWork { get; set; }
        public byte? wearIsWork { get; set; }
        public byte? undercutIsWork { get; set; }
    }
}
