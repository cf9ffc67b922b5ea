/*
 * Keeps trusted certificates in step between the local security database and the remote REST
 * service. A snapshot of the local store is read in the constructor and used by CertificateExists
 * for thumbprint lookups. AddTrustedCertificate pushes a certificate to the remote store when its
 * bytes are not there yet, then saves it locally through AddTrustedCertificates, which numbers new
 * rows after the highest saved id. Errors in the async add are logged against the parent name,
 * guid and prefix instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Interfaces;
using Elleza.IXRORIO.Service.DXService.RESTClient;

namespace Elleza.IXRORIO.Service.DXService.Helpers
{
    public class CertificateHelper
    {
        private string m_sParentName;
        private string m_sParentGuid;
        private string m_sManagerPrefix;

        private ISecurityDB m_oSecurityDB = null;
        /// <summary>
        /// Assigned only in the constructor, so certificates saved later are not seen by
        /// CertificateExists.
        /// </summary>
        private List<DXDB.Entities.CertificateStore> m_lstTrustedCertificates = null;

        /// <summary>
        /// Serializes the remote check-then-create in AddTrustedCertificate across concurrent calls
        /// on this instance.
        /// </summary>
        private object m_lock = null;

        public CertificateHelper(string p_sParentName, string p_sParentGuid, string p_sManagerPrefix)
            : this(p_sParentName, p_sParentGuid, p_sManagerPrefix, new SecurityDB()) { }

        public CertificateHelper(string p_sParentName, string p_sParentGuid, string p_sManagerPrefix, ISecurityDB p_oSecurityDB)
        {
            this.m_sParentName = p_sParentName;
            this.m_sParentGuid = p_sParentGuid;
            this.m_sManagerPrefix = p_sManagerPrefix;
            this.m_oSecurityDB = p_oSecurityDB;
            this.m_lstTrustedCertificates = this.m_oSecurityDB.GetCertificateStore();
            this.m_lock = new object();
        }

        /// <summary>
        /// Parses each stored blob into a certificate and compares thumbprints ignoring case,
        /// stopping at the first match.
        /// </summary>
        public bool CertificateExists(X509Certificate2 p_oCert)
        {
            if (p_oCert == null)
                throw new ArgumentNullException("p_oCert");

            bool bRetValue = false;

            foreach (DXDB.Entities.CertificateStore oCertDB in this.m_lstTrustedCertificates)
            {
                X509Certificate2 oCert = new X509Certificate2(oCertDB.certificate);
                if (oCert != null)
                {
                    if (String.Equals(oCert.Thumbprint, p_oCert.Thumbprint, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bRetValue = true;
                        break;
                    }
                }
            } // for each ends here

            return bRetValue;
        }

        /// <summary>
        /// Since this is an async method, the ArgumentNullException is placed on the returned task
        /// rather than thrown at the call site.
        /// </summary>
        public async Task AddTrustedCertificate(X509Certificate2 p_oCert)
        {
            if (p_oCert == null)
                throw new ArgumentNullException("p_oCert");

            await Task.Run(() =>
            {
                try
                {
                    var oCertStore = new Core.DataContracts.Tenants.CertificateStore()
                    {
                        CertificateStatusId = 1,
                        Certificate = p_oCert.Export(X509ContentType.Cert)
                    };


                    lock (this.m_lock)
                    {

                        // need to first check if cert already exists ...
                        if (!RestClient.Current.GetCertificateStore().Any(x => x.Certificate.SequenceEqual(oCertStore.Certificate)))
                        {
                            RestClient.Current.CreateCertificate(oCertStore);
                            this.AddTrustedCertificates(new List<X509Certificate2>() { p_oCert });
                        }
                    }
                }
                catch (Exception ex)
                {
                    DXLogger.Equipment(ex.Message, this.m_sParentName, LogHelper.EquipmentAppenderType.Error, this.m_sParentGuid, this.m_sManagerPrefix);
                }

            });
        }

        public async Task AddTrustedCertificateIfNotExists(X509Certificate2 p_oCert)
        {
            if (!this.CertificateExists(p_oCert))
            {
                await this.AddTrustedCertificate(p_oCert);
            }

        }

        public void AddTrustedCertificates(List<X509Certificate2> p_lstNewTrustedCerts)
        {
            if (p_lstNewTrustedCerts == null || p_lstNewTrustedCerts.Count < 1)
                return;

            ISecurityDB dbSecurity = this.m_oSecurityDB;
            var savedCerts = dbSecurity.GetCertificateStore();
            var certs_existing = new List<X509Certificate2>();
            foreach (var item in savedCerts)
            {
                // Rows whose bytes do not parse are skipped instead of failing the whole add.
                try
                {
                    X509Certificate2 cert = new X509Certificate2(item.certificate);
                    if (cert != null)
                    {
                        certs_existing.Add(cert);
                    }
                }
                catch { }
            }

            // Example: saved ids 3 and 7 give a max of 7, so two new certificates get ids 8 and 9;
            // an empty store starts numbering at 1.
            int cert_id_max = savedCerts != null && savedCerts.Count > 0 ? savedCerts.Max(x => x.certificateStoreId) : 0;
            var certStoresToAdd = new List<DXDB.Entities.CertificateStore>();
            foreach (X509Certificate2 item in p_lstNewTrustedCerts)
            {
                if (item == null) continue;

                // Matches on thumbprint with ordinal comparison, against saved certificates only,
                // so a certificate listed twice in the input is added twice.
                var cert = certs_existing.Where(x => x.Thumbprint == item.Thumbprint).FirstOrDefault();
                if (cert == null)
                {
                    cert_id_max++;
                    certStoresToAdd.Add(new DXDB.Entities.CertificateStore
                    {
                        certificateStoreId = cert_id_max,
                        certificate = item.Export(X509ContentType.Cert),
                        certificateStatusId = 1,
                    });
                }
            }
            if (certStoresToAdd != null && certStoresToAdd.Count > 0)
            {
                dbSecurity.AddCertificatesToStore(certStoresToAdd);
            }
        }
    }
}
