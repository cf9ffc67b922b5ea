/*
 * Declares the WCF REST contract for listing all certificates or only trusted ones, and for adding
 * one to the store.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

using Elleza.IXRORIO.Core.DataContracts.Tenants;


namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface ISecurityService
    {
        #region CertificateStore

        /// <summary>
        /// Returns IList rather than List, unlike the other contracts here.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Certificates/")]
        IList<CertificateStore> GetAllCertificates();

        [OperationContract]
        [WebGet(UriTemplate = "/Certificates/Trusted/")]
        IList<CertificateStore> GetAllTrustedCertificates();

        /// <summary>
        /// POST to the base address with the CertificateStore as the bare body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        CertificateStore CreateCertificate(CertificateStore p_oCertStore);

        #endregion
    }
}
