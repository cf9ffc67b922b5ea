using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Elleza.IXRORIO.Security
{
    /// <summary>
    /// Encrypts stored and sent secrets (connection strings, passwords, licence data) with AES.
    /// The key is this installation's own: random, made on first use and kept in the user's
    /// local application data, so only processes of this installation read what it wrote.
    /// </summary>
    public static class SecurityHelper
    {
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
    }
}
