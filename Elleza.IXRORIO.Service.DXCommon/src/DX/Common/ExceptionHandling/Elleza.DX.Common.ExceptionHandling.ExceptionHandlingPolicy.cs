namespace Elleza.DX.Common.ExceptionHandling
{
    /// <summary>
    /// DXGlobalPolicy is the only policy defined.
    /// </summary>
    public enum ExceptionHandlingPolicy
    {
        /// <summary>
        /// Apply the Global Policy
        /// </summary>
        DXGlobalPolicy
    }
}
