namespace Elleza.IXRORIO.Core.DataContracts
{
    /// <summary>
    /// Specifications for how a background is filled.
    /// </summary>
    public enum BackgroundType
    {
        /// <summary>
        /// Solid Background
        /// </summary>
        Solid = 0,

        /// <summary>
        /// Top left corner
        /// </summary>
        TopLeft = 1,

        /// <summary>
        /// Top right corner
        /// </summary>
        TopRight = 2,

        /// <summary>
        /// Bottom Right corner
        /// </summary>
        BottomRight = 3,

        /// <summary>
        /// Bottom Left Corner.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Horizontal Center Background
        /// </summary>
        Horizontal = 5,

        /// <summary>
        /// Horizontal to Top background
        /// </summary>
        HorizontalTop = 6,

        /// <summary>
        /// Horizontal Bottom Background
        /// </summary>
        HorizontalBottom = 7,

        /// <summary>
        /// Vertical Center Background
        /// </summary>
        Vertical = 8,

        /// <summary>
        /// Vertical Left Background
        /// </summary>
        VerticalLeft = 9,

        /// <summary>
        /// Vertical Right Background
        /// </summary>
        VerticalRight = 10,

        /// <summary>
        /// Circle In Background
        /// </summary>
        CircleIn = 11,

        /// <summary>
        /// Circle Out Background
        /// </summary>
        CircleOut = 12
    }
}
