namespace Elleza.IXRORIO.Core.Cache
{
    /// <summary>
    /// Cache type
    /// </summary>
    public enum CoreCacheType
    {
        /// <summary>
        /// Debug account list
        /// </summary>
        DebugAccountList,
    }
}
