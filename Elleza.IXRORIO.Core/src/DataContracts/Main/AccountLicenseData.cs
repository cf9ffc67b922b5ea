using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Main
{
    /// <summary>
    /// License reply for an account. The three members are left out of the output when null.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class AccountLicenseData
    {
        /// <summary>
        /// Gets or sets the account number.
        /// </summary>
        /// <value>
        /// The account number.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string accountNumber { get; set; }

        /// <summary>
        /// Gets or sets the license data.
        /// </summary>
        /// <value>
        /// The license data.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public string licenseData { get; set; }

        /// <summary>
        /// Gets or sets the error data.
        /// </summary>
        /// <value>
        /// The error data.
        /// </value>
        [DataMember(EmitDefaultValue = false)]
        public ErrorData errorData { get; set; }
    }
}
