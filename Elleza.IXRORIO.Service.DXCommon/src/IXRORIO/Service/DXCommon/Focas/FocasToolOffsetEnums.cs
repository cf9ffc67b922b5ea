using System.ComponentModel;

namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    /// <summary>
    /// the type of the tool offset measurement
    /// </summary>
    public enum FocasToolOffsetMeasurement
    {
        /// <summary>
        /// geometry
        /// </summary>
        [Description("Geometry")]
        Geometry = 0,

        /// <summary>
        /// 2nd geometry
        /// </summary>
        [Description("2nd coord Wear")]
        Geometry2ndCoord = 1,

        /// <summary>
        /// wear
        /// </summary>
        [Description("Wear")]
        Wear = 2,

        /// <summary>
        /// 2nd wear
        /// </summary>
        [Description("2nd coord Geometry")]
        Wear2ndCoord = 3
    }

    /// <summary>
    /// the type of the tool offset
    /// </summary>
    public enum FocasToolOffsetType
    {
        /// <summary>
        /// geometry
        /// </summary>
        [Description("X Axis")]
        AxisX = 0,
        /// <summary>
        /// geometry
        /// </summary>
        [Description("Y Axis")]
        AxisY = 1,
        /// <summary>
        /// geometry
        /// </summary>
        [Description("Z Axis")]
        AxisZ = 2,
        /// <summary>
        /// geometry
        /// </summary>
        [Description("4th Axis")]
        Axis4 = 7,
        /// <summary>
        /// geometry
        /// </summary>
        [Description("5th Axis")]
        Axis5 = 8,
        /// <summary>
        /// Corner radius
        /// </summary>
        [Description("Corner radius")]
        CornerRadius = 6,
        /// <summary>
        /// Cutter radius
        /// </summary>
        [Description("Cutter radius")]
        CutterRadius = 9,
        /// <summary>
        /// Imaginary tool nose
        /// </summary>
        [Description("Imaginary tool nose")]
        ImaginaryToolNose = 4,
        /// <summary>
        /// Nose radius
        /// </summary>
        [Description("Nose radius")]
        NoseRadius = 3,
        /// <summary>
        /// Second geometry offset
        /// </summary>
        [Description("Second geometry offset")]
        SecondGeometryOffset = 5,
        /// <summary>
        /// Tool length
        /// </summary>
        [Description("Tool length")]
        ToolLength = 10,
        /// <summary>
        /// Tool tip
        /// </summary>
        [Description("Tool tip")]
        ToolTip = 11,
        /// <summary>
        /// Tool kind, bit pattern
        /// </summary>
        [Description("Tool kind")]
        ToolKind = 12
    }
}
