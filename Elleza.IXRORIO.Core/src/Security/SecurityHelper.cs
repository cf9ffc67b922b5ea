using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Elleza.IXRORIO.Security.Certificates;

namespace Elleza.IXRORIO.Security
{
    /// <summary>
    /// Encrypts stored and sent secrets (connection strings, passwords, licence data) with AES.
    /// The key is this installation's own: random, made on first use and kept in the user's
    /// local application data, so only processes of this installation read what it wrote.
    /// </summary>
    public static class SecurityHelper
    {
        /// <summary>
        /// Keys of the binary security settings. The global settings hold GlobalPfx (a PKCS#12
        /// without password) whose key encrypts each account's ClientPassword; the account
        /// settings hold the OPC UA client certificates (128: SHA-1 signed, 256: SHA-256 signed),
        /// as PKCS#12 protected by ClientPassword and as plain certificates.
        /// </summary>
        public enum SettingName
        {
            GlobalPfx,
            ClientPfx,
            ClientCert,
            ClientPfx256,
            ClientCert256,
            ClientPassword
        }

        private static readonly Lazy<byte[]> g_key = new Lazy<byte[]>(loadKey);

        private static byte[] loadKey()
        {
            string sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Elleza", "IXRORIO.key");
            if (!File.Exists(sPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(sPath));
                byte[] key = new byte[32];
                using (var rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(key);
                }
                try
                {
                    using (var file = new FileStream(sPath, FileMode.CreateNew, FileAccess.Write))
                    {
                        file.Write(key, 0, key.Length);
                    }
                }
                catch (IOException)
                {
                    // another process made it first: its key is read below
                }
            }
            return File.ReadAllBytes(sPath);
        }

        /// <summary>
        /// Base64 of a random IV followed by the AES-CBC cipher text of the UTF-8 text; null stays null.
        /// </summary>
        public static string Encrypt(string p_sText)
        {
            if (p_sText == null)
            {
                return null;
            }
            using (var aes = Aes.Create())
            {
                aes.Key = g_key.Value;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(p_sText);
                using (var encryptor = aes.CreateEncryptor())
                using (var stream = new MemoryStream())
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    stream.Write(cipher, 0, cipher.Length);
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Reverses Encrypt; throws for text this installation did not encrypt.
        /// </summary>
        public static string Decrypt(string p_sCipherText)
        {
            // Nothing stored decrypts to nothing (an account the server sent no licence text for).
            if (p_sCipherText == null) return null;
            byte[] data = Convert.FromBase64String(p_sCipherText);
            using (var aes = Aes.Create())
            {
                aes.Key = g_key.Value;
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                }
            }
        }

        /// <summary>
        /// Decrypt, or the text unchanged when it cannot be decrypted.
        /// </summary>
        public static string TryDecrypt(string p_sText)
        {
            try
            {
                return Decrypt(p_sText);
            }
            catch (Exception)
            {
                return p_sText;
            }
        }

        /// <summary>
        /// Upper-case hex of the SHA-1 hash of the UTF-8 text.
        /// </summary>
        public static string ToSHA1Hash(string p_sText)
        {
            using (var sha = SHA1.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(p_sText))).Replace("-", "");
            }
        }

        public static SecureString ToReadOnlySecureString(string p_sText)
        {
            var result = new SecureString();
            foreach (char c in p_sText ?? string.Empty)
            {
                result.AppendChar(c);
            }
            result.MakeReadOnly();
            return result;
        }

        public static string ToStringFromSecureString(SecureString p_secure)
        {
            if (p_secure == null)
            {
                return null;
            }
            IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(p_secure);
            try
            {
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        public static X509Certificate2 GetGlobalPfk(Dictionary<string, byte[]> p_dicGlobalSettings)
        {
            return new X509Certificate2(p_dicGlobalSettings[SettingName.GlobalPfx.ToString()], string.Empty);
        }

        /// <summary>
        /// Decrypts the account's ClientPassword in place with the global key.
        /// </summary>
        public static void DecryptPwrd(Dictionary<string, byte[]> p_dicGlobalSettings, Dictionary<string, byte[]> p_dicAccountSettings)
        {
            string sKey = SettingName.ClientPassword.ToString();
            p_dicAccountSettings[sKey] = Encoding.UTF8.GetBytes(ScyX509Certificate.DecryptString(p_dicAccountSettings[sKey], GetGlobalPfk(p_dicGlobalSettings)));
        }

        /// <summary>
        /// Encrypts the account's ClientPassword in place with the global key.
        /// </summary>
        public static void EncryptPwrd(Dictionary<string, byte[]> p_dicGlobalSettings, Dictionary<string, byte[]> p_dicAccountSettings)
        {
            string sKey = SettingName.ClientPassword.ToString();
            p_dicAccountSettings[sKey] = ScyX509Certificate.EncryptString(Encoding.UTF8.GetString(p_dicAccountSettings[sKey]), GetGlobalPfk(p_dicGlobalSettings));
        }

        /// <summary>
        /// The decrypted ClientPassword (after DecryptPwrd).
        /// </summary>
        public static string GetRawCipher(Dictionary<string, byte[]> p_dicAccountSettings)
        {
            return Encoding.UTF8.GetString(p_dicAccountSettings[SettingName.ClientPassword.ToString()]);
        }

        public static SecureString GetCipher(Dictionary<string, byte[]> p_dicAccountSettings)
        {
            return ToReadOnlySecureString(GetRawCipher(p_dicAccountSettings));
        }

        /// <summary>
        /// The client certificate with its private key, opened with the password.
        /// </summary>
        public static X509Certificate2 GetPri(Dictionary<string, byte[]> p_dicAccountSettings, SecureString p_cipher, SettingName p_settingName)
        {
            return new X509Certificate2(p_dicAccountSettings[p_settingName.ToString()], ToStringFromSecureString(p_cipher), X509KeyStorageFlags.Exportable);
        }

        public static bool Is128PfkOrCert_OrIsPassword(string p_sKey)
        {
            return p_sKey == SettingName.ClientPfx.ToString() || p_sKey == SettingName.ClientCert.ToString() || p_sKey == SettingName.ClientPassword.ToString();
        }

        public static bool Is256PfkOrCert(string p_sKey)
        {
            return p_sKey == SettingName.ClientPfx256.ToString() || p_sKey == SettingName.ClientCert256.ToString();
        }

        public static bool Has256CertSettings(Dictionary<string, byte[]> p_dicAccountSettings)
        {
            return p_dicAccountSettings != null && p_dicAccountSettings.Keys.Count(Is256PfkOrCert) == 2;
        }

        /// <summary>
        /// True when the 128 certificates and password are there, and (unless p_b128Only) the 256 ones.
        /// </summary>
        public static bool HasMinimumCertSettings(Dictionary<string, byte[]> p_dicAccountSettings, bool p_b128Only)
        {
            return p_dicAccountSettings != null && p_dicAccountSettings.Keys.Count(Is128PfkOrCert_OrIsPassword) == 3 && (p_b128Only || Has256CertSettings(p_dicAccountSettings));
        }

        /// <summary>
        /// New self-signed client certificates for the product. With p_bHasCipher only the 256 pair
        /// is made, protected by the existing password p_sCipher; otherwise both pairs and a new
        /// random ClientPassword (plain: EncryptPwrd encrypts it).
        /// </summary>
        public static Dictionary<string, byte[]> CreateCertSettings(string p_sProductName, string p_sCipher, bool p_bHasCipher)
        {
            var result = new Dictionary<string, byte[]>();
            string sPassword = p_sCipher;
            if (!p_bHasCipher)
            {
                byte[] random = new byte[24];
                using (var rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(random);
                }
                sPassword = Convert.ToBase64String(random);
                result.Add(SettingName.ClientPassword.ToString(), Encoding.UTF8.GetBytes(sPassword));
                addCertificate(result, p_sProductName, sPassword, false);
            }
            addCertificate(result, p_sProductName, sPassword, true);
            return result;
        }

        private static void addCertificate(Dictionary<string, byte[]> p_dicSettings, string p_sProductName, string p_sPassword, bool p_b256)
        {
            byte[] pfx, raw;
            do
            {
                using (var rsa = new RSACryptoServiceProvider(2048))
                {
                    var cert = createSelfSigned(rsa, "CN=" + p_sProductName, p_b256).CopyWithPrivateKey(rsa);
                    pfx = cert.Export(X509ContentType.Pkcs12, p_sPassword);
                    raw = cert.RawData;
                }
            // Now and then (about one key in a hundred) Mono writes a PKCS#12 whose key it cannot read back: that pair is made again.
            } while (!new X509Certificate2(pfx, p_sPassword, X509KeyStorageFlags.Exportable).HasPrivateKey);
            p_dicSettings.Add((p_b256 ? SettingName.ClientPfx256 : SettingName.ClientPfx).ToString(), pfx);
            p_dicSettings.Add((p_b256 ? SettingName.ClientCert256 : SettingName.ClientCert).ToString(), raw);
        }

        /// <summary>
        /// A self-signed X.509 v3 certificate (DER built here, as the framework on Mono has no
        /// certificate builder), valid from yesterday for 20 years.
        /// </summary>
        private static X509Certificate2 createSelfSigned(RSACryptoServiceProvider p_rsa, string p_sSubject, bool p_bSha256)
        {
            byte[] algorithm = der(0x30, oid(p_bSha256 ? "2A864886F70D01010B" : "2A864886F70D010105"), new byte[] { 5, 0 });
            var name = new X500DistinguishedName(p_sSubject).RawData;
            RSAParameters key = p_rsa.ExportParameters(false);
            byte[] publicKey = der(0x30, der(0x30, oid("2A864886F70D010101"), new byte[] { 5, 0 }),
                der(0x03, new byte[] { 0 }, der(0x30, integer(key.Modulus), integer(key.Exponent))));
            byte[] serial = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(serial);
            }
            DateTime from = DateTime.UtcNow.AddDays(-1);
            byte[] tbs = der(0x30, der(0xA0, integer(new byte[] { 2 })), integer(serial), algorithm, name,
                der(0x30, time(from), time(from.AddYears(20))), name, publicKey);
            byte[] signature = p_rsa.SignData(tbs, p_bSha256 ? (HashAlgorithm)SHA256.Create() : SHA1.Create());
            return new X509Certificate2(der(0x30, tbs, algorithm, der(0x03, new byte[] { 0 }, signature)));
        }

        private static byte[] der(byte p_tag, params byte[][] p_parts)
        {
            byte[] content = p_parts.SelectMany(x => x).ToArray();
            var result = new List<byte> { p_tag };
            if (content.Length < 0x80)
            {
                result.Add((byte)content.Length);
            }
            else
            {
                byte[] length = Enumerable.Reverse(BitConverter.GetBytes(content.Length)).SkipWhile(x => x == 0).ToArray();
                result.Add((byte)(0x80 | length.Length));
                result.AddRange(length);
            }
            result.AddRange(content);
            return result.ToArray();
        }

        private static byte[] oid(string p_sHex)
        {
            return der(0x06, Enumerable.Range(0, p_sHex.Length / 2).Select(i => Convert.ToByte(p_sHex.Substring(i * 2, 2), 16)).ToArray());
        }

        private static byte[] integer(byte[] p_unsigned)
        {
            return der(0x02, (p_unsigned[0] & 0x80) != 0 ? new byte[] { 0 } : new byte[0], p_unsigned);
        }

        private static byte[] time(DateTime p_utc)
        {
            return der(0x17, Encoding.ASCII.GetBytes(p_utc.ToString("yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + "Z"));
        }
    }
}
