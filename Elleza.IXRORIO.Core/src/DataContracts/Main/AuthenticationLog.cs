/*
 * Records one authentication attempt. The constructor fills account, IP address, platform and user
 * name from a login request, and leaves timestamp, status and Succeeded for the caller to set.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Main
{
    public class AuthenticationLog
    {
        public long AuthenticationLogId { get; set; }
        public DateTime Timestamp { get; set; }
        public string Account { get; set; }
        public string Username { get; set; }
        public string IPAddress { get; set; }
        public string Platform { get; set; }
        
        public string Status { get; set; }
        public enum Statuses
        {
            Failure,
            Success
        }

        public bool Succeeded { get; set; }
        public AuthenticationLog(LoginRequest p_oLoginRequest)
        {
            this.Account = p_oLoginRequest?.AccountNumber;
            this.IPAddress = p_oLoginRequest?.IPAddress;
            // Prefers AppUsagePlatform and falls back to Platform, storing null when both are null
            // or empty. A null request gives null for every field.
            this.Platform = (!string.IsNullOrEmpty(p_oLoginRequest?.AppUsagePlatform)) ? p_oLoginRequest?.AppUsagePlatform : ((string.IsNullOrEmpty(p_oLoginRequest?.Platform)) ? null : p_oLoginRequest?.Platform);
            this.Username = p_oLoginRequest?.AppUserName;
        }

        public AuthenticationLog() { }
    }
}
