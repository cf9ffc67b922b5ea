/*
 * Record pairing an integer id with raw certificate bytes and an integer status id.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class CertificateStore
    {
        public int CertificateStoreId { get; set; }
        
        public byte[] Certificate  { get; set; }
        public int CertificateStatusId  { get; set; }
    }

}
