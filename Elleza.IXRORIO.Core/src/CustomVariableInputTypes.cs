namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// Enum CustomVariableInputTypes
    /// </summary>
    public enum CustomVariableInputTypes
    {
        /// <summary>
        /// The analog ID
        /// </summary>
        Analog = 0,
        /// <summary>
        /// The digital ID
        /// </summary>
        Digital = 1
    }
}
