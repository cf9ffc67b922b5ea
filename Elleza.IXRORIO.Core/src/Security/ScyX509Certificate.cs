using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Elleza.IXRORIO.Security.Certificates
{
    /// <summary>
    /// Encrypts short texts (stored passwords) with a certificate's RSA public key; only the
    /// holder of its private key reads them back.
    /// </summary>
    public static class ScyX509Certificate
    {
        public static byte[] EncryptString(string p_sText, X509Certificate2 p_oCert)
        {
            return p_oCert.GetRSAPublicKey().Encrypt(Encoding.UTF8.GetBytes(p_sText), RSAEncryptionPadding.OaepSHA1);
        }

        public static string DecryptString(byte[] p_data, X509Certificate2 p_oCert)
        {
            return Encoding.UTF8.GetString(p_oCert.GetRSAPrivateKey().Decrypt(p_data, RSAEncryptionPadding.OaepSHA1));
        }
    }
}
