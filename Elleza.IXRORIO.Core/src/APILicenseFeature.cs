namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// Values are explicit, so reordering members does not change their numbers.
    /// </summary>
    public enum APILicenseFeature
    {
        /// <summary>
        /// Indicates the API type of feature
        /// </summary>
        APILicenseType = 0,

        /// <summary>
        /// Indicates the max number of bytes that can be requested per day.  None indicates there is no daily limit.
        /// </summary>
        BytesPerDay = 1,

        /// <summary>
        /// indicates the type of Integration service that can be used.  None indicates no license.
        /// </summary>
        IntegrationLicenseType = 2
    }
}
