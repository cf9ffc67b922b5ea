/*
 * Declares a contract for reading a list of certificate store entries, adding new entries and
 * syncing the list.
 */
namespace Elleza.IXRORIO.Service.DXDB.Interfaces
{
    using System.Collections.Generic;

    public interface ISecurityDB
    {
        List<Entities.CertificateStore> GetCertificateStore();

        void AddCertificatesToStore(List<Entities.CertificateStore> p_lstNewCerts);

        bool SyncCertificateStore(List<Entities.CertificateStore> p_lstCertificateStore);
    }
}
