/*
 * Holds one service record's connection, polling, status and version fields as settable
 * auto-properties with no validation. Its one computed member joins the host name and port into a
 * single string.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class DxService
    {
        public int DxServiceId { get; set; }
        public string DxServiceIdentifier { get; set; }
        public string DxServiceHostName { get; set; }
        public int DxServiceHostPort { get; set; }
        public short DxServiceDbPollRate { get; set; }
        public string Configuration { get; set; }
        public string Expressions { get; set; }
        public DateTimeOffset? HeartBeat { get; set; }
        public bool IsMonitored { get; set; }
        public string InstalledVersion { get; set; }
        public string updateServiceInstalledVersion { get; set; }
        public string notes { get; set; }
        public byte statusId { get; set; }
        public byte? requestLogs { get; set; }
        public byte? restartDxServices { get; set; }
        public DateTimeOffset changeDate { get; set; }
        public string Framework { get; set; }
        public DateTimeOffset? SyncTime { get; set; }
        public byte? ignoreConnectivityNotifications { get; set; }

        /// <summary>
        /// Built fresh on each read, so it reflects later changes to host or port; e.g. host "srv1"
        /// and port 8080 give "srv1:8080", and a null host gives ":8080".
        /// </summary>
        public string DxServiceHostNameAndPort
        {
            get
            {
                return String.Format("{0}:{1}", DxServiceHostName, DxServiceHostPort);
            }
        }
    }
}
