namespace Elleza.IXRORIO.Core.DataContracts
{
    /// <summary>
    /// UIElementType
    /// </summary>
    public enum UIElementType
    {
        /// <summary>
        /// Custom Shape
        /// </summary>
        CustomShape = 0,

        /// <summary>
        /// Text Item
        /// </summary>
        TextItem = 1
    }
}
