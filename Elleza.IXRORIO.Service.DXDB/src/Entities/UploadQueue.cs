/*
 * Maps the UploadQueue table, keyed by the string clientGuid, holding a message, its response, a
 * text status, a protocol version, a creation time and a send try count; it has no equality
 * override.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("UploadQueue")]
    public class UploadQueue
    {
        [Key]
        public string clientGuid { get; set; }
        public string message { get; set; }
        public string response { get; set; }
        public string status { get; set; }
        public string protocolVersion { get; set; }
        public DateTime createdOn { get; set; }
        public int sendTries { get; set; }
    }
}
