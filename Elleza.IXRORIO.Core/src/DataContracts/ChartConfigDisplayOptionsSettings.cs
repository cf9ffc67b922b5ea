/*
 * Chart display flags and label, marker, animation and axis settings, written by the data contract
 * serializer as unqualified XML elements in Order sequence 1 to 21.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    /// <summary>
    /// Unlike several sibling option classes, it has no [Serializable] mark and no Clone, so a copy
    /// has to be built and filled by hand.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ChartConfigDisplayOptionsSettings
    {
        [DataMember(Order = 1)]
        public bool ShowLabels { get; set; }

        [DataMember(Order = 2)]
        public bool ValueAsPercent { get; set; }

        [DataMember(Order = 3)]
        public bool PopUpData { get; set; }

        [DataMember(Order = 4)]
        public bool ShowTheLegend { get; set; }

        [DataMember(Order = 5)]
        public bool Rotate { get; set; }

        [DataMember(Order = 6)]
        public bool XAxisVisible { get; set; }

        [DataMember(Order = 7)]
        public bool XAxisReverse { get; set; }

        [DataMember(Order = 8)]
        public bool YAxisVisible { get; set; }

        [DataMember(Order = 9)]
        public bool YAxisReverse { get; set; }

        /// <summary>
        /// The only double setting; the int settings below (overlap mode, label angle, indent, line
        /// length, marker type and size) are stored as given, with no range checks here.
        /// </summary>
        [DataMember(Order = 10)]
        public double MirrorHeightValue { get; set; }

        /// <summary>
        /// Animation choices are stored by name as strings, not by numeric id.
        /// </summary>
        [DataMember(Order = 11)]
        public string AnimationStyleName { get; set; }

        [DataMember(Order = 12)]
        public string AnimationTypeName { get; set; }

        [DataMember(Order = 13)]
        public int OverlappingMode { get; set; }

        [DataMember(Order = 14)]
        public int LabelAngle { get; set; }

        [DataMember(Order = 15)]
        public int LabelIndent { get; set; }

        [DataMember(Order = 16)]
        public int LabelLineLength { get; set; }

        [DataMember(Order = 17)]
        public bool ShowMarkers { get; set; }

        [DataMember(Order = 18)]
        public int MarkerType { get; set; }

        [DataMember(Order = 19)]
        public int MarkerSize { get; set; }

        [DataMember(Order = 20)]
        public string AnimationPointName { get; set; }

        [DataMember(Order = 21)]
        public string AnimationSeriesName { get; set; }
    }
}
