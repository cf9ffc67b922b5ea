/*
 * Plain record for one on-premises account, holding its URLs, license and expiry. Its byte flags
 * and status are nullable and stay null when unset.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Main
{
    public class AccountOnPremises
    {
        public int AccountOnPremisesId { get; set; }
        public string Account { get; set; }
        public string AccountName { get; set; }
        public string OnPremURL { get; set; }
        /// <summary>
        /// Null until a heartbeat time has been set.
        /// </summary>
        public DateTimeOffset? RESTHeartBeat{ get; set; }
        public byte? RequestDXLogs { get; set; }
        public byte? RequestRESTLogs { get; set; }
        public string UploadURL { get; set; }
        public byte? LicenseType { get; set; }
        public string License { get; set; }
        public DateTimeOffset? Expiration { get; set; }
        public byte? AccountStatus { get; set; }
    }
}
