namespace Elleza.IXRORIO.Core.DataContracts
{
    /// <summary>
    /// Type
    /// </summary>
    public enum ColorType
    {
        /// <summary>
        /// General Type
        /// </summary>
        General = 0,

        /// <summary>
        /// Specific Type
        /// </summary>
        Specific = 1
    }
}
