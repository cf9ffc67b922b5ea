using System.Collections.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.DataContracts.Main
{
    /// <summary>
    /// Credentials and client details sent at login.
    /// </summary>
    public class LoginRequest
    {
        public string AccountNumber { get; set; }

        public string AccountPassword { get; set; }

        public string AppUserName { get; set; }

        public string AppPassword { get; set; }

        public string AppUsagePlatform { get; set; }

        public string AppUsageVersion { get; set; }

        public string AppUsageLayout { get; set; }

        public string AppUsageFramework { get; set; }

        public string AppUsageBrowserVersion { get; set; }

        public bool IsRefresh { get; set; }

        public string HostName { get; set; }

        public string DXServiceId { get; set; }

        public string IPAddress { get; set; }

        public string MACAddress { get; set; }

        public string Platform { get; set; }

        public string ODIVersion { get; set; }

        public string UpdateTime { get; set; }

        public bool IsWebLogin { get; set; }

        /// <summary>
        /// Only requests with a non-blank AppUsagePlatform can be logged. Whitespace alone counts
        /// as blank.
        /// </summary>
        public bool CanLogToDatabase { get { return !string.IsNullOrEmpty(this.AppUsagePlatform?.Trim()); } }
    }

    /// <summary>
    /// Login result. When Error is set, the other fields may be left at their defaults.
    /// </summary>
    public class LoginResponse
    {
        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public int UserID { get; set; }

        /// <summary>
        /// Gets or sets the connection string.
        /// </summary>
        /// <value>
        /// The connection string.
        /// </value>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Gets or sets the license.
        /// </summary>
        /// <value>
        /// The license.
        /// </value>
        public string License { get; set; }

        /// <summary>
        /// Gets or sets the account identifier.
        /// </summary>
        /// <value>
        /// The account identifier.
        /// </value>
        public int AccountID { get; set; }

        /// <summary>
        /// Gets or sets the translation version.
        /// </summary>
        /// <value>
        /// The translation version.
        /// </value>
        public int TranslationVersion { get; set; }

        /// <summary>
        /// Gets or sets the name of the translation.
        /// </summary>
        /// <value>
        /// The name of the translation.
        /// </value>
        public string TranslationName { get; set; }

        /// <summary>
        /// Gets or sets the account status.
        /// </summary>
        /// <value>
        /// The account status.
        /// </value>
        public byte AccountStatus { get; set; }

        /// <summary>
        /// Gets or sets the ldap authentication settings.
        /// </summary>
        /// <value>
        /// The ldap authentication settings.
        /// </value>
        public List<AppSetting> LDAPAuthenticationSettings { get; set; }

        /// <summary>
        /// Gets or sets the modify time stamp replace data.
        /// </summary>
        /// <value>
        /// The modify time stamp replace data.
        /// </value>
        public string ModifyTimeStampReplaceData { get; set; }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public ErrorData Error { get; set; }
    }
}
