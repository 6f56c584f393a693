using System;
using System.Security.Cryptography;
using System.Text;

namespace FenroNo.Services
{
    /// <summary>
    /// Расшифровка поля LicenseKey в .lic (AES-256-CBC).
    ///
    /// Формат входного блока: Base64(IV (16 байт) + ciphertext).
    /// </summary>
    public static class LicenseKeyProtector
    {
        // Стабильный 32-байтный ключ, получаемый хешированием секретной строки.
        private static readonly byte[] Key = ComputeKey();

        private static byte[] ComputeKey()
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(
                    // ! Поменять при смене key-schema — сломает ранее выданные .lic !
                    "<license-key-secret>"));
            }
        }

        public static string Unprotect(string cipherBase64)
        {
            // Input that is not valid Base64, or shorter than 16 bytes, throws. TryDecryptKey
            // treats that as a failure.
            var raw = Convert.FromBase64String(cipherBase64);
            using (var aes = Aes.Create())
            {
                // Uses the Aes defaults of CBC mode with PKCS7 padding. A wrong key usually fails
                // on padding and throws.
                aes.Key = Key;
                var iv = new byte[16];
                // The first 16 bytes are the IV. The remaining bytes are the ciphertext.
                Buffer.BlockCopy(raw, 0, iv, 0, iv.Length);
                aes.IV = iv;
                using (var dec = aes.CreateDecryptor())
                {
                    var decrypted = dec.TransformFinalBlock(raw, iv.Length, raw.Length - iv.Length);
                    return Encoding.UTF8.GetString(decrypted);
                }
            }
        }
    }
}
