namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// Explicit values 0 to 2. Disabled is the default for an unset field.
    /// </summary>
    public enum AccountStatusType
    {
        /// <summary>
        /// The user will not be able to log in
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// Active accounts
        /// </summary>
        Active =1,

        /// <summary>
        /// This option to make the account invisible to users logging into ODI
        /// </summary>
        Deleted =2,
    }
}
