using System;
using System.Security.Cryptography.X509Certificates;

namespace Elleza.IXRORIO.Service.OPC.UA
{
    /// <summary>
    /// Carries a server certificate that is not among the trusted ones.
    /// </summary>
    public class InvalidCertificateArgs : EventArgs
    {
        private readonly X509Certificate2 m_oCertificate;

        public X509Certificate2 Certificate => m_oCertificate;

        public InvalidCertificateArgs(X509Certificate2 p_oCertificate)
        {
            m_oCertificate = p_oCertificate;
        }
    }
}
