namespace Elleza.IXRORIO.Core.DataContracts
{
    /// <summary>
    /// Specifications for Shapes.
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// No Specific Shape.
        /// </summary>
        None = 0,

        /// <summary>
        /// Circle Shape
        /// </summary>
        Circle = 1,

        /// <summary>
        /// Square Shape
        /// </summary>
        Square = 2,

        /// <summary>
        /// Triangle Shape
        /// </summary>
        Triangle = 3,

        /// <summary>
        /// Polygon Shape.
        /// </summary>
        Polygon = 4
    }
}
