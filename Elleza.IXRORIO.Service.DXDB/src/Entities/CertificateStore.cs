/*
 * Row of the CertificateStore table holding raw certificate bytes and a status id, keyed by
 * certificateStoreId.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("CertificateStore")]
    public class CertificateStore
    {
        [Key]
        public Int32 certificateStoreId { get; set; }
        public Byte[] certificate { get; set; }
        public Int32 certificateStatusId { get; set; }
    }
}
